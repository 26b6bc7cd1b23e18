/*
 * Main view model that gathers ledger entries from all accounts into one cash ledger model. Adding
 * an account to Accounts subscribes to its transaction changes and its refresh start and finish
 * events, which keep CashLedger and its DataRefreshing flag in step; removing an account
 * unsubscribes them. OnCollectCashLedgerItems rebuilds the ledger from scratch. Dispose copies
 * the current form settings into the selected stored account and saves both settings stores.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using Torderel.Unternehmen.PaymentProvider.Common;

    /// <summary>
    /// View model for the <see cref="MainView"/>
    /// </summary>
    public class MainModel : NotifyPropertyChangedBase, IDisposable
    {
        private CashLedgerModel cashLedger;
        private ObservableCollection<IAccount> accounts;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MainModel()
        {
            CashLedger = new CashLedgerModel();
            Accounts = new ObservableCollection<IAccount>();
            // Only this collection instance is hooked, so a collection later assigned through the
            // Accounts setter carries none of these subscriptions.
            Accounts.CollectionChanged += (sender, e) =>
                {
                    // Any action other than Add, such as Remove, unsubscribes the old items; a
                    // Reset from Clear carries no OldItems and so unsubscribes nothing.
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        e.NewItems.Cast<IAccount>().ToList()
                            .ForEach(a => a.TransactionsChanged += OnAccountTransactionsChanged);
                        e.NewItems.Cast<IAccount>().ToList()
                            .ForEach(a => a.TransactionRefreshStarted += TransactionRefreshStarted);  // progressindikator anzeigen abfrage startet
                        e.NewItems.Cast<IAccount>().ToList()
                            .ForEach(a => a.TransactionRefreshFinished += TransactionRefreshFinished);  // progressindicator ausblenden,  abfrage fertig bzw. abfrage in fehler endete
                    }
                    else if (e.OldItems != null)
                    {
                        e.OldItems.Cast<IAccount>().ToList()
                            .ForEach(a => a.TransactionsChanged -= OnAccountTransactionsChanged);
                        e.OldItems.Cast<IAccount>().ToList()
                            .ForEach(a => a.TransactionRefreshStarted -= TransactionRefreshStarted);
                        e.OldItems.Cast<IAccount>().ToList()
                            .ForEach(a => a.TransactionRefreshFinished -= TransactionRefreshFinished);
                    }
                };
            Console.WriteLine(Environment.CommandLine);
        }
        
        /// <summary>
        /// Event handler for start loading prozess of an account. (TransactionRefreshStarted)
        /// </summary>
        private void TransactionRefreshStarted(object sender,EventArgs e)
        {
            // One flag is shared by all accounts and shows the latest start or finish from any of
            // them. For example, two refreshes started and one finished leaves it false.
            this.CashLedger.DataRefreshing = true;
        }

        /// <summary>
        /// Event handler for finish loading prozess of an account. (TransactionRefreshFinished)
        /// </summary>
        private void TransactionRefreshFinished(object sender, EventArgs e)
        {
            this.CashLedger.DataRefreshing = false;
        }

        /// <summary>
        /// Event Handler fr CollectionChanged
        /// </summary>
        private void OnAccountTransactionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // The += uses an operator defined on CashLedgerModel and assigns its result
                // through the CashLedger setter, which raises the CashLedger change notification.
                // Every non-Add action is treated as a removal of OldItems.
                CashLedger += e.NewItems.Cast<ICashLedgerItem>();
            }
            else
            {
                CashLedger -= e.OldItems.Cast<ICashLedgerItem>();
            }
        }

        /// <summary>
        /// <see cref="CashLedgerModel"/>
        /// </summary>
        public CashLedgerModel CashLedger
        {
            get { return cashLedger; }
            set { cashLedger = value; NotifyPropertyChangedEvent("CashLedger"); }
        }

        /// <summary>
        /// <see cref="IAccount"/>
        /// </summary>
        public ObservableCollection<IAccount> Accounts
        {
            get { return accounts; }
            set { accounts = value; NotifyPropertyChangedEvent("Accounts"); }
        }

        /// <summary>
        /// Collect and convert all trancactions of each account into cash ledger items
        /// </summary>
        public void OnCollectCashLedgerItems()
        {
            // Clearing first stops items from an earlier collection appearing twice, since each
            // account's full converted list is added again.
            CashLedger.Clear();
            Accounts.ToList().ForEach(e =>
                                          {
                                              // Each addition passes through the setter, so one
                                              // change notification is raised per account.
                                              this.CashLedger += e.ConvertTransactions();
                                          });
        }

        /// <summary>
        /// Request uploading cash ledger items
        /// </summary>
        public void OnUploadRequest(object sender, EventArgs e)
        {
        }

        public void Dispose()
        {
            // Disposing is the only point in this class where the form settings are written into
            // the stored account.
            SaveCurrentSettingsToAccount();
        }

        /// <summary>
        /// Stored some properties in the current selected account
        /// </summary>
        private void SaveCurrentSettingsToAccount()
        {
            // With no stored accounts there is nothing to update, and neither settings store is
            // saved.
            if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts.Count == 0) return;
            
            // CurrentUsedAccount indexes the stored Accounts entries. Positions 3 to 18 of the
            // chosen entry are overwritten below, while positions 0 to 2 are left as they are.
            int index = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.CurrentUsedAccount;
            var account = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Accounts[index];
            account[3] = Properties.Settings.Default.Consutant.ToString();
            account[4] = Properties.Settings.Default.Client.ToString();
            account[5] = Properties.Settings.Default.CashLedgerFindMode.ToString();
            account[6] = Properties.Settings.Default.GrossAccount.ToString();
            account[7] = Properties.Settings.Default.NetAccount.ToString();
            account[8] = Properties.Settings.Default.FeeAccount.ToString();
            account[9] = Properties.Settings.Default.CashLedgerName;
            account[10] = Properties.Settings.Default.CashLedgerNumber.ToString();
            account[11] = Properties.Settings.Default.Cost1;
            account[12] = Properties.Settings.Default.Cost2;
            account[13] = Properties.Settings.Default.BU.ToString();
            // Invariant culture keeps the decimal point fixed. For example, 19.5 is stored as
            // "19.5" even under a German culture that would write "19,5".
            account[14] = Properties.Settings.Default.Tax.ToString(System.Globalization.CultureInfo.InvariantCulture);
            account[15] = Properties.Settings.Default.CostAmount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            account[16] = Properties.Settings.Default.DiscountAmount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            account[17] = Properties.Settings.Default.AccountingTextTemplate;
            account[18] = Properties.Settings.Default.AccountingInfoTemplate;

            // write properties for reinit next app start
            // aktuelle zustände im array gem accounts in den user settings ablegen
            Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
            // write current form stat to user settings
            Properties.Settings.Default.Save();
        }
    }
}
