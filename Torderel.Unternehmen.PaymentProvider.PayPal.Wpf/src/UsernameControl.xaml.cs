/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public partial class UsernameControl : UserControl
    {
        public UsernameControl()
        {
            InitializeComponent();
        }
    }
}
