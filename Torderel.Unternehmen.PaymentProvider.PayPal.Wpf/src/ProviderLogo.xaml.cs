/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public partial class ProviderLogo : UserControl
    {
        public ProviderLogo()
        {
            InitializeComponent();
        }
    }
}
