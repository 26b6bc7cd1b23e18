/*
 * What the user answered in a MessageDialog: the button and, where offered, the
 * "do not show again" check box.
 */
using System.Windows;

namespace Torderel.Unternehmen.PaymentProvider.Common.Wpf
{
public class MessageDialogResult
{
    public MessageBoxResult MessageBoxResult { get; set; }

    public bool? DoNotShowAgain { get; set; }
}
}
