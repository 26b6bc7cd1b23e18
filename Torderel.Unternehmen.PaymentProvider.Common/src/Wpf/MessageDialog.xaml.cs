/*
 * A plain message window over the owner. ShowInfo shows a message and may offer a
 * "do not show again" check box; ShowError shows where an error occurred, its type and message
 * and a hint how to solve it. Only the OK button answers OK; closing the window answers Cancel.
 */
using System.Windows;

namespace Torderel.Unternehmen.PaymentProvider.Common.Wpf
{
public partial class MessageDialog : Window
{
    public MessageDialog()
    {
        InitializeComponent();
    }

    public static MessageDialogResult ShowInfo(Window owner, string caption, string message, bool offerDoNotShowAgain)
    {
        var dialog = new MessageDialog { Owner = owner, Title = caption };
        dialog.ContextText.Visibility = Visibility.Collapsed;
        dialog.MessageText.Text = message;
        dialog.SolutionText.Visibility = Visibility.Collapsed;
        dialog.DoNotShowAgainCheckBox.Visibility = offerDoNotShowAgain ? Visibility.Visible : Visibility.Collapsed;

        bool? answer = dialog.ShowDialog();

        return new MessageDialogResult
        {
            MessageBoxResult = answer == true ? MessageBoxResult.OK : MessageBoxResult.Cancel,
            DoNotShowAgain = offerDoNotShowAgain ? dialog.DoNotShowAgainCheckBox.IsChecked : null
        };
    }

    public static void ShowError(Window owner, string context, int type, string message, string solution)
    {
        var dialog = new MessageDialog { Owner = owner, Title = string.Format("Fehler ({0})", type) };
        dialog.ContextText.Text = context;
        dialog.MessageText.Text = message;
        dialog.SolutionText.Text = solution;
        dialog.DoNotShowAgainCheckBox.Visibility = Visibility.Collapsed;

        dialog.ShowDialog();
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }
}
}
