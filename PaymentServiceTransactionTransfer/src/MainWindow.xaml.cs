/*
 * Builds the main window's tab strip and title. Once the window is initialized, it listens to the
 * model's AccountViews and adds a tab for each new account view. When the tab selection changes
 * while accounts are stored, it puts the current account's fields in front of the title and wraps
 * the cash ledger in a new view model. SetTitle must run first, because the account title is built
 * on the base title it stores.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Torderel.Unternehmen.PaymentProvider.Common.Wpf;
using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;
using System.Configuration;

namespace Torderel.Unternehmen.PaymentProvider
{

    public partial class MainWindow
    {
        #region Title Members

        /// <summary>
        /// Title including the optional provider suffix. Later account titles are built on this
        /// value, so they replace one another instead of piling up.
        /// </summary>
        private string _originalTitle;

        public void SetTitle()
        {
            string provider = ConfigurationManager.AppSettings["PayPalProvider"];
            if (!string.IsNullOrEmpty(provider))
            {
                Title = Title + " (PayPal " + provider + ")";
            }
            _originalTitle = Title;
        }

        #endregion
        #region [Ctors]

        public MainWindow()
        {
            // Subscribed before InitializeComponent, which raises Initialized when the XAML load
            // finishes. If DataContext is not a MainWindowModel at that moment, no tabs are ever
            // added.
            Initialized += (sender, e) => { 
                InitObservePaymentProviders(); }; // Currently only Pay Pal.

            InitializeComponent();
            SetTitle();
        }

        #endregion
        #region Private Members
        #region InitObservePaymentProviders

        private void InitObservePaymentProviders()
        {
            var model = DataContext as MainWindowModel;
            if (model != null)
            {
                ObservableCollection<IWpfAccount> accountViews = model.AccountViews;
                accountViews.CollectionChanged +=
                    (sender, e) =>
                    {
                        // only if someone is added we will provide a tab page for UI.
                        if (e.Action == NotifyCollectionChangedAction.Add)
                        {
                            foreach (IWpfAccount accountView in e.NewItems)
                            {
                                var tabItem =
                                    new TabItem
                                    {
                                        DataContext = accountView,
                                        Content = accountView.View,
                                        Header = accountView.ProviderLogo
                                    };
                                // Each tab is inserted at index 0 and focused, so the newest
                                // account appears first and selected. Removals and resets are
                                // ignored, so tabs are never taken away here.
                                AccountsTab.Items.Insert(0, tabItem);
                                tabItem.Focus();
                            }
                        }
                    };
            }
        }

        private void MainWindow1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((MainWindowModel)this.DataContext).PrepareCloseCommand.Execute(null);
        }

        private void AccountsTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing happens while no account is stored. Otherwise CurrentUsedAccount must be a
            // valid index into Accounts.
            if (Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count > 0)
            {
                SetTitleBeraterMandant();
                MainWindowModel model = (MainWindowModel)(this.DataContext);
                UpdateCashLedgerData(model);
            }
        }

        private void UpdateCashLedgerData(MainWindowModel model)
        {
            // Wraps the current CashLedger in a fresh view model. When the property holds a view
            // model, its implicit conversion supplies the underlying model.
            model.CashLedger = new CashLedgerViewModel(model.CashLedger);
        }

        #endregion
        #region SetTitleBeraterMandant

        private void SetTitleBeraterMandant()
        {
            // Uses fields 0, 3 and 4 of the stored account array, so each entry needs at least
            // five elements. Example: fields A, B and C give "A / B / C", then a run of spaces and
            // the base title.
            string[] account = Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount];
            Title = account[0] + " / " + account[3] + " / " + account[4] + "             " + _originalTitle;
        }

        #endregion
        #endregion
    }
}
