/*
 * Code-behind for a user control whose markup holds only an empty grid.
 */
using System.Windows.Controls;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public partial class AccountSelect : UserControl
    {
        public AccountSelect()
        {
            InitializeComponent();
        }
    }
}
