/*
 * An opened account as the main window shows it: View fills the tab, ProviderLogo is its header.
 */
using System.Windows;

namespace Torderel.Unternehmen.PaymentProvider.Common.Wpf
{
public interface IWpfAccount
{
    UIElement View { get; }

    UIElement ProviderLogo { get; }
}
}
