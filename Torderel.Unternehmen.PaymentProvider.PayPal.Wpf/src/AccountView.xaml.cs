/*
 * Hosts the transaction grid and makes it remember its column layout. The constructor restores the
 * saved column order and widths from application settings, and every layout pass writes the
 * current layout back and saves it. Both settings arrays are indexed by display position: one
 * holds header texts, the other widths, where 0 means nothing stored. Cell mouse and text events
 * make a single click or keystroke toggle checkbox cells or open combo box cells.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    /// <summary>
    /// Interaction logic for AccountView.xaml
    /// </summary>
    public partial class AccountView : UserControl
    {
        public AccountView()
        {
            // Must run first, because the columns used below come from the XAML.
            InitializeComponent();
            if (Settings.Default.TransactionViewColumnWidths == null || Settings.Default.TransactionViewColumnWidths.Length < DataGrid.Columns.Count)
            {
                Settings.Default.TransactionViewColumnWidths = new double[DataGrid.Columns.Count];
            }
            
            if (Settings.Default.TransactionViewColumnOrder == null || Settings.Default.TransactionViewColumnOrder.Length < DataGrid.Columns.Count)
            {
                Settings.Default.TransactionViewColumnOrder = new string[DataGrid.Columns.Count];
            }

            // Places columns by saved header one position at a time. For position i, it searches
            // columns i and later for the saved header and moves that column to i. Example: saved
            // [B, A] and grid [A, B]: at i=0, B is found at 1 and moved to 0. Saved arrays with
            // fewer entries than the grid has columns were recreated above.
            for (int i = 0; i < DataGrid.Columns.Count; i++)
            {
                for(int j = i; j < DataGrid.Columns.Count; j++)
                {
                    if (DataGrid.Columns[j].Header.ToString() == Settings.Default.TransactionViewColumnOrder[i])
                    {
                        DataGrid.Columns.Move(j, i);
                        break;
                    }
                }
                
                // The first zero width ends the whole constructor. On a first run, with fresh
                // zeroed arrays, that happens at i=0, so the XAML layout stays unchanged.
                if (Settings.Default.TransactionViewColumnWidths[i] == 0)
                {
                    return; 
                }
                DataGrid.Columns[i].Width = Settings.Default.TransactionViewColumnWidths[i];                
            }
        }

        /// <summary>
        /// Both handlers forward to GridColumnFastEdit; a sender that is not a DataGridCell becomes
        /// null and is ignored there.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;
            GridColumnFastEdit(cell, e);
        }

        private void DataGridCell_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;
            GridColumnFastEdit(cell, e);
        }

        /// <summary>
        /// Skips cells that are already editing or read-only, or that are not inside a DataGrid,
        /// then focuses the cell. Checkbox cells are selected, either as a cell or as a whole row
        /// depending on the grid's selection unit. Combo box cells are put into edit mode and
        /// opened.
        /// </summary>
        private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
        {
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
            {
                return;
            }

            DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
            if (dataGrid == null)
            {
                return;
            }

            if (cell.IsFocused == false)
            {
                cell.Focus();
            }

            if (cell.Content is CheckBox)
            {
                if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    if (cell.IsSelected == false)
                    {
                        cell.IsSelected = true;
                    }
                }
                else
                {
                    DataGridRow row = FindVisualParent<DataGridRow>(cell);
                    if (row != null && row.IsSelected == false)
                    {
                        row.IsSelected = true;
                    }
                }
            }
            else
            {
                ComboBox comboBox = cell.Content as ComboBox;
                if (comboBox != null)
                {
                    dataGrid.BeginEdit(e);
                    // Invoking an empty delegate at Background priority waits until queued
                    // higher-priority work, such as the layout BeginEdit causes, has run before
                    // the drop-down is opened.
                    cell.Dispatcher.Invoke(
                       DispatcherPriority.Background,
                       new Action(delegate {  }));
                    comboBox.IsDropDownOpen = true;
                }
            }
        }

        /// <summary>
        /// The search starts with the element itself, so a T passed in is returned. A parent that
        /// is not a UIElement ends the search with null.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            // The arrays exist once the constructor has run, so this guard only stops work if they
            // were cleared since.
            if (Settings.Default.TransactionViewColumnWidths == null || Settings.Default.TransactionViewColumnOrder == null)
            {
                return;
            }
            // DisplayIndex is used as the array slot, so the arrays always mirror on-screen order,
            // matching what the constructor reads back.
            foreach (DataGridColumn column in DataGrid.Columns)
            {
                Settings.Default.TransactionViewColumnWidths[column.DisplayIndex] = column.ActualWidth;
                Settings.Default.TransactionViewColumnOrder[column.DisplayIndex] = column.Header.ToString();
            }

            // Saves on every layout pass, so widths and order reach storage even if the view
            // closes without a further event.
            Settings.Default.Save();
        }
    }
}
