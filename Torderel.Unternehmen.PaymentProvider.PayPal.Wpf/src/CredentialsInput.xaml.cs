/*
 * Hosts the credential input fields and opens the hyperlink's target in the system's default
 * handler, marking the event handled so the hyperlink does not navigate itself.
 */
using System.Diagnostics;
using System.Windows.Navigation;
using System.Windows.Controls;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public partial class CredentialsInput : UserControl
    {
        public CredentialsInput()
        {
            InitializeComponent();
        }
        private void TimeIsRunningOutLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
