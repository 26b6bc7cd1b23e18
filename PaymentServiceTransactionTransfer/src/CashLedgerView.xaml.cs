/*
 * Restores and persists the data grid's column order and widths through two arrays in the PayPal
 * settings. The constructor reorders columns by their saved header text and applies saved widths.
 * Every layout pass then writes the current widths and order back and saves the settings.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
    using Torderel.Unternehmen.PaymentProvider.Common;
    using Torderel.Unternehmen.PaymentProvider.PayPal.Wpf;

    /// <summary>
    /// Interaktionslogik für CashLedgerView.xaml
    /// </summary>
    public partial class CashLedgerView : System.Windows.Controls.UserControl
    {        
        /// <summary>
        /// Initialize <see cref="CashLedgerView"/> and restore column state.
        /// </summary>
        public CashLedgerView()
        {
            InitializeComponent();

            // On first run, or when stored arrays have fewer entries than the grid has columns, both
            // arrays are created sized to the current column count, with widths all zero and
            // headers all null.
            if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths == null || Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths.Length < this.dataGrid.Columns.Count)
            {
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths = new double[this.dataGrid.Columns.Count];
            }
            if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnOrder == null || Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnOrder.Length < this.dataGrid.Columns.Count)
            {
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnOrder = new string[this.dataGrid.Columns.Count];
            }
            for (int i = 0; i < this.dataGrid.Columns.Count; i++)
            {
                // Searching only from i onward skips columns already placed. For example, saved
                // order B, A, C over columns A, B, C finds B at 1 and moves it to 0, then finds A
                // already at 1.
                for (int j = i; j < this.dataGrid.Columns.Count; j++)
                {
                    if (dataGrid.Columns[j].Header.ToString() == Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnOrder[i])
                    {
                        dataGrid.Columns.Move(j, i);
                        break;
                    }
                }
                // A zero width ends restoration for this column and all later ones, which keep
                // their current order and default width. A freshly created array therefore leaves
                // the grid as it was.
                if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths[i] == 0)
                {
                    return;
                }
                this.dataGrid.Columns[i].Width = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths[i];
            }
        }

        /// <summary>
        /// Stores current column size and oeder of both in <see cref="Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.UploadViewColumnWidths"/> and <see cref="Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.UploadViewColumnOrder"/>.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, System.EventArgs e)
        {
            if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths == null || Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnOrder == null) return;
            for (int i = 0; i < this.dataGrid.Columns.Count; i++)
            {
                if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths != null)
                {
                    // Widths and headers are both stored at their DisplayIndex, so both arrays read
                    // in on-screen order, as the constructor applies them.
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnWidths[this.dataGrid.Columns[i].DisplayIndex] = this.dataGrid.Columns[i].ActualWidth;
                }
                if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnOrder != null)
                {
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.UploadViewColumnOrder[this.dataGrid.Columns[i].DisplayIndex] = this.dataGrid.Columns[i].Header.ToString();
                }
            }
            // LayoutUpdated fires often, so the settings are saved on every layout pass.
            Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
        }
    }
}
