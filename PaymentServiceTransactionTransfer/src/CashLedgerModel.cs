/*
 * Holds the ledger entries waiting for upload, together with the settings that say where they go,
 * as change-notifying properties for data binding. Consultant, client, caption, number and find
 * mode live directly in the application settings. Changing any of them recomputes
 * IsConsultantClientCashLedgerSet, and a changed consultant or client also restarts the rights
 * check of the owned RightsModel, whose results are copied into the AccessGranted flags. The +
 * operator stamps accounts and cost categories on new entries before adding them, the - operator
 * removes matching entries, and CanUpload combines all of this state.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
    using global::Torderel.Unternehmen.PaymentProvider.Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Contains an cash ledger (collection) and can do cash ledger specific operations on it like uploading to second services (via adapter).
    /// </summary>
    public class CashLedgerModel : NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Receives this model's consultant and client and reports the checked rights back through
        /// its PropertyChanged and CheckRightsAsyncFinished events.
        /// </summary>
        private RightsModel duoRightsManager;
        private ObservableCollection<INotifyPropertyChanged> items;
        /// <summary>
        /// True while the entry list has changes not yet uploaded. It is maintained by the
        /// collection handler, Clear and Upload.
        /// </summary>
        private bool dirty;
        private bool isConsultantClientCashLedgerSet;
        private bool accessGranted;
        private bool accessGrantedCashLedger;
        private bool accessGrantedDocumentManagement;
        private bool accessGrantedEPaymentTransfer;

        /// <summary>
        /// Set from outside while data is being reloaded. CanUpload refuses uploads as long as it
        /// is true.
        /// </summary>
        private bool dataRefreshing;

        /// <summary>
        /// A new instance of the <see cref="CashLedgerModel"/> class.
        /// </summary>
        public CashLedgerModel()
            : base()
        {
            ProxyCredentialHelper.TryDestination(new Uri("https://www.taxservice.example"));

            // The rights are managed centrally by the DuoRightsManager
            this.DuoRightsManager = new RightsModel()
            {
                Consultant = this.Consultant,
                Client = this.Client
            };
            // Every notification of the rights model, such as CashLedgerRight or IsChecked, is
            // re-raised from this model under the same name, so bindings can target this model.
            this.DuoRightsManager.PropertyChanged += (sender, e) =>
            {
                this.NotifyPropertyChangedEvent(e.PropertyName);
            };
            // Raised only for checks that were not cancelled, so the four access flags follow the
            // most recent uncancelled run.
            this.DuoRightsManager.CheckRightsAsyncFinished += (object sender, RunWorkerCompletedEventArgs e) =>
            {
                AccessGranted = DuoRightsManager.CurrentRights;
                AccessGrantedEPaymentTransfer = DuoRightsManager.EPaymentTransfersRight;
                AccessGrantedCashLedger = DuoRightsManager.CashLedgerRight;
                AccessGrantedDocumentManagement = DuoRightsManager.DocumentManagementRight;
            };

            // Here's the internal storage.
            // - It supports limited linq by implementing IEnumerable
            // - the UI has property changed for the items
            this.items = new ObservableCollection<INotifyPropertyChanged>();
            // The notification name is "Items." followed by the action, for example "Items.Add".
            // Removing the last entry clears Dirty. Any other change, including the Reset raised
            // by Clear, sets it.
            this.items.CollectionChanged += (sender, e) =>
            {
                this.NotifyPropertyChangedEvent(string.Format("Items.{0}", e.Action.ToString()));
                if (sender is ObservableCollection<INotifyPropertyChanged> &&
                    e.Action == NotifyCollectionChangedAction.Remove &&
                    ((ObservableCollection<INotifyPropertyChanged>)sender).Count == 0)
                {
                    this.Dirty = false;
                }
                else
                {
                    this.Dirty = true;
                }
            };
            // The list starts empty, so there is nothing to upload yet.
            this.Dirty = false;

            // Computed once from the stored settings, because the setters below recompute it only
            // when a value actually changes.
            this.CheckConsultantClientCashLedger();
            // Every new model stores Name as the find mode. If the stored mode differed, this also
            // notifies and recomputes readiness.
            this.FindMode = AccountIdentType.Name;
        }

        internal RightsModel DuoRightsManager
        {
            get
            {
                return this.duoRightsManager;
            }
            set
            {
                this.duoRightsManager = value;
            }
        }

        #region Consultant/Client/CashLedgerCaption

        public Int32 Consultant
        {
            get
            {
                return global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Consutant;
            }
            set
            {
                // The setting is written first, so the rights model and the readiness check below
                // both see the new value. The settings are not saved here.
                if (global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Consutant != value)
                {
                    global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Consutant = value;
                    this.DuoRightsManager.Consultant = value;
                    this.NotifyPropertyChangedEvent("Consultant");
                    this.CheckConsultantClientCashLedger();
                }
            }
        }

        public Int32 Client
        {
            get
            {
                return global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Client;
            }
            set
            {
                if (global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Client != value)
                {
                    global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Client = value;
                    this.DuoRightsManager.Client = value;
                    this.NotifyPropertyChangedEvent("Client");
                    this.CheckConsultantClientCashLedger();
                }
            }
        }

        public AccountIdentType FindMode
        {
            get
            {
                return (AccountIdentType)global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerFindMode;
            }
            set
            {
                // The mode is stored as an integer setting; the getter casts it back to the enum.
                Int32 v = (Int32)value;
                if (global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerFindMode != v)
                {
                    global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerFindMode = v;
                    this.NotifyPropertyChangedEvent("FindMode");
                    this.CheckConsultantClientCashLedger();
                }
            }
        }

        public String Caption
        {
            get
            {
                return global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerName;
            }
            set
            {
                if (global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerName != value)
                {
                    global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerName = value;
                    this.NotifyPropertyChangedEvent("Caption");
                    this.CheckConsultantClientCashLedger();
                }
            }
        }

        public Int32 Number
        {
            get
            {
                return global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerNumber;
            }
            set
            {
                if (global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerNumber != value)
                {
                    global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.CashLedgerNumber = value;
                    this.NotifyPropertyChangedEvent("Number");
                    this.CheckConsultantClientCashLedger();
                }
            }
        }

        private void CheckConsultantClientCashLedger()
        {
            // Ready when both numbers are positive and the ledger is identified as FindMode asks.
            // Name mode needs a non-empty caption and Number mode a positive number. For example,
            // Number mode with a caption but Number 0 gives false.
            this.IsConsultantClientCashLedgerSet =
                this.Consultant > 0 &&
                this.Client > 0 &&
                ((this.FindMode == AccountIdentType.Name && !String.IsNullOrEmpty(this.Caption)) ||
                 (this.FindMode == AccountIdentType.Number && this.Number > 0));
        }

        #endregion

        #region Accounts

        /// <summary>
        /// The setter notifies on every assignment and does not affect readiness. The account is
        /// applied only when entries are added through the + operator, so existing entries keep
        /// their old account.
        /// </summary>
        public Int32 GrossAccount
        {
            get
            {
                return global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.GrossAccount;
            }
            set
            {
                global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.GrossAccount = value;
                this.NotifyPropertyChangedEvent("GrossAccount");
            }
        }

        public Int32 FeeAccount
        {
            get
            {
                return global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.FeeAccount;
            }
            set
            {
                global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.FeeAccount = value;
                this.NotifyPropertyChangedEvent("FeeAccount");
            }
        }
        #endregion
        #region Items

        /// <summary>
        /// Only the collection created in the constructor carries the handler that maintains Dirty
        /// and the "Items." notifications.
        /// </summary>
        public ObservableCollection<INotifyPropertyChanged> Items
        {
            get
            {
                return this.items;
            }

            set
            {
                this.items = value;
                this.NotifyPropertyChangedEvent("Items");
            }
        }

        #endregion

        #region Dirty

        public bool Dirty
        {
            get
            {
                return this.dirty;
            }

            set
            {
                this.dirty = value;
                this.NotifyPropertyChangedEvent("Dirty");
            }
        }

        #endregion

        #region IsConsultantClientCashLedgerSet

        /// <summary>
        /// Gets or sets whether the consultant and client numbers
        /// and the cash ledger name/number are already set.
        /// </summary>
        public bool IsConsultantClientCashLedgerSet
        {
            get
            {
                return this.isConsultantClientCashLedgerSet;
            }
            set
            {
                this.isConsultantClientCashLedgerSet = value;
                this.NotifyPropertyChangedEvent("IsConsultantClientCashLedgerSet");
            }
        }

        #endregion

        #region AccessGranted

        /// <summary>
        /// Gets or sets whether the current logged in user has the right to access the cash ledger
        /// and the document management services.
        /// </summary>
        public bool AccessGranted
        {
            get
            {
                return this.accessGranted;
            }
            set
            {
                this.accessGranted = value;
                this.NotifyPropertyChangedEvent("AccessGranted");
                this.NotifyPropertyChangedEvent("AccessDenied");
            }
        }

        /// <summary>
        /// Gets or sets whether the current logged in user has the right
        /// to access the EPaymentTransfer service.
        /// </summary>
        public bool AccessGrantedEPaymentTransfer
        {
            get
            {
                return this.accessGrantedEPaymentTransfer;
            }
            set
            {
                this.accessGrantedEPaymentTransfer = value;
                this.NotifyPropertyChangedEvent("AccessGrantedEPaymentTransfer");
            }
        }

        /// <summary>
        /// Gets or sets whether the current logged in user has the right
        /// to access the document management service.
        /// </summary>
        public bool AccessGrantedDocumentManagement
        {
            get
            {
                return this.accessGrantedDocumentManagement;
            }
            set
            {
                this.accessGrantedDocumentManagement = value;
                this.NotifyPropertyChangedEvent("AccessGrantedDocumentManagement");
            }
        }
        /// <summary>
        /// Gets or sets whether the current logged in user has the right
        /// to access the cash ledger service.
        /// </summary>
        public bool AccessGrantedCashLedger
        {
            get
            {
                return this.accessGrantedCashLedger;
            }
            set
            {
                this.accessGrantedCashLedger = value;
                this.NotifyPropertyChangedEvent("AccessGrantedCashLedger");
            }
        }
        #endregion AccessGranted

        #region Public Methods
        public void Clear()
        {
            // Clearing raises a Reset notification whose handler sets Dirty, so Dirty is set back
            // to false afterwards.
            this.Items.Clear();
            this.Dirty = false;
        }

        /// <summary>
        /// Uploads the CashLedger to the Sipa Box.
        /// </summary>
        /// <returns>The number of entries sent if successful, zero if the transfer failed.</returns>
        public Int32 Upload()
        {
            // A new adapter per call receives the whole model, including its settings and entries,
            // and returns the number of entries sent, or 0 when the transfer failed.
            var adapter = new DuoCashLedgerAdapter();
            var result = adapter.Upload(this);
            this.Dirty = result == 0;
            return result;
        }

        public bool CanUpload()
        {
            // Every condition must hold: ledger identified, all three rights granted, unsent
            // changes, at least one entry, and no refresh in progress.
            return this.IsConsultantClientCashLedgerSet && this.AccessGranted && this.Dirty && items != null && items.Count > 0 && !DataRefreshing;
        }

        public static CashLedgerModel operator +(CashLedgerModel that, IEnumerable<ICashLedgerItem> items)
        {
            // Assign account numbers
            var costSet1 = !String.IsNullOrEmpty(global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost1);
            var costSet2 = !String.IsNullOrEmpty(global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost2);
            // Both cost settings are read once for the whole batch. Changing them during the loop
            // does not affect entries of this batch.
            foreach (var item in items)
            {
                // Gross entries get the gross account and Fee entries the fee account; any other
                // type gets account 0.
                switch (item.Type)
                {
                    case CashLedgerItemType.Gross: item.AccountNo = that.GrossAccount; break;
                    case CashLedgerItemType.Fee: item.AccountNo = that.FeeAccount; break;
                    default: item.AccountNo = 0; break;
                }

                // The cost category is overwritten only when the setting is non-empty, so an empty
                // setting keeps the category the entry already carries.
                if (costSet1)
                {
                    item.CostCategoryId = global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost1;
                }

                if (costSet2)
                {
                    item.CostCategoryId2 = global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Cost2;
                }

                // Each entry must also implement INotifyPropertyChanged. Otherwise the cast
                // throws, and the entries already added in this batch stay in the list.
                that.Items.Add((INotifyPropertyChanged)item);
            }
            // The model given on the left is changed in place and returned, so a += b modifies a
            // itself rather than a copy.
            return that;
        }

        public static CashLedgerModel operator -(CashLedgerModel that, IEnumerable<ICashLedgerItem> items)
        {
            // A stored entry is removed when at least one given item is FunctionalEquals to it.
            // Every stored entry is cast to ICashLedgerItem, so the list may hold only such
            // entries.
            IEnumerable<ICashLedgerItem> toDeletes = from toDelete in that.Items.Cast<ICashLedgerItem>()
                                                     where (from e in items
                                                            where e.FunctionalEquals(toDelete)
                                                            select e).Any()
                                                     select toDelete;

            // Materialised first because removing from Items while the query still enumerates it
            // would invalidate the enumeration. Each removal notifies separately, and Dirty ends
            // false only if the list becomes empty.
            List<ICashLedgerItem> toDel = toDeletes.ToList();
            toDel.ForEach(e => that.Items.Remove((INotifyPropertyChanged)e));

            return that;
        }



        public void Dispose()
        {
        }
        #endregion

        public bool DataRefreshing
        {
            get
            {
                return dataRefreshing;
            }
            set
            {
                // Notifies on every assignment, even an unchanged value, so anything that
                // evaluates CanUpload can be told to do so again.
                dataRefreshing = value;
                NotifyPropertyChangedEvent("DataRefreshing");
            }
        }
    }
}
