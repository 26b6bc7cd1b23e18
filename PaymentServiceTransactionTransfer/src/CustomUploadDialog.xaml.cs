/*
 * Shows an upload status message, lets the user open the import log in the document service, and
 * lets them choose whether the dialog appears again. The checkbox only updates the
 * ShowUploadDialog field. That choice reaches the stored settings when the window closes,
 * whichever way it is closed.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
    /// <summary>
    /// Interaction logic for CustomUploadDialog.xaml
    /// </summary>
    public partial class CustomUploadDialog : System.Windows.Window
    {
        /// <summary>
        /// Defaults to true, so closing without ever ticking the checkbox writes true back to the
        /// setting.
        /// </summary>
        public bool ShowUploadDialog = true;
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomUploadDialog(string message)
        {
            InitializeComponent();
            ImportStatusTextBlock.Text = message;
        }

        /// <summary>
        /// Opens <see cref="Torderel.Unternehmen.PaymentProvider.Properties.Settings.DocumentManagementUrl"/> and adds search parameters, if BNR and Mandants are greaeter zero
        /// </summary>
        private void ImportProtokollLink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string url = Properties.Settings.Default.DocumentManagementUrl;
            if (Properties.Settings.Default.Consutant > 0 && Properties.Settings.Default.Client > 0)
            {
                // Appends with & rather than ?, so the configured URL is expected to already carry
                // a query string. For example, Consutant 1234 and Client 5 give
                // "...&startBNR=1234&startMNR=5&GET_PARAMETER=ERECHNUNG=PROTOKOLL". If either
                // value is zero or less, the bare URL is opened.
                url = url + "&startBNR=" + Properties.Settings.Default.Consutant + "&startMNR=" + Properties.Settings.Default.Client + "&GET_PARAMETER=ERECHNUNG=PROTOKOLL";
            }
            // Process.Start hands the URL to the shell, which opens it with the default handler
            // for web addresses.
            System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// Close dialog
        /// </summary>
        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Set <see cref="Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.ShowUploadDialog"/> is false, if <see cref="ShowUploadDialog"/> is false and save setting
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs for the OK button and for the title bar close alike, so the checkbox state is
            // always persisted.
            Properties.Settings.Default.ShowUploadDialog = this.ShowUploadDialog;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Click event for checkbox <see cref="DoNotShowDialogCheckBox"/>.
        /// According the checked mode the <see cref="ShowUploadDialog"/> would updated.
        /// </summary>
        private void DoNotShowDialogCheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DoNotShowDialogCheckBox.IsChecked == true)
            {
                this.ShowUploadDialog = false;
            }
            else
            {
                this.ShowUploadDialog = true;
            }
        }
    }
}
