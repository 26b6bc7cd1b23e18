/*
 * Code-behind for a user control; it holds no logic of its own beyond loading the XAML layout.
 */
using System.Windows.Controls;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    /// <summary>
    /// Interaction logic for SignatureControl.xaml
    /// </summary>
    public partial class SignatureControl : UserControl
    {
        public SignatureControl()
        {
            InitializeComponent();
        }
    }
}
