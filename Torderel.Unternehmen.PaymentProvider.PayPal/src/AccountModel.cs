/*
 * Holds a payment account's transactions and runs an optional second phase that loads transaction
 * details after the normal refresh. When the base refresh ends with at least one transaction and
 * LoadDetails is on, the model sets Busy, cancels any detail load still running and raises
 * GetTransactionDetailsAsync with the credentials and all transactions. The subscriber reports
 * back through OnGetTransactionDetailsAsyncFinished, which clears Busy. Only transactions marked
 * ToUpload reach the add list, and toggling that flag adds or removes just that one transaction
 * there.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
    using Torderel.Unternehmen.PaymentProvider.Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    public class AccountModel : AccountBase
    {
        #region getrequest

        internal event EventHandler<AccountTransactionDetailsEventArgs> GetTransactionDetailsAsync;
        internal event EventHandler GetTransactionDetailsAsyncCancel;

        public AccountModel(ProviderBase model)
            : base(model)
        {
        }

        /// <summary>
        /// Returns null when the base credentials are not a CredentialModelBase.
        /// </summary>
        public CredentialModelBase PayPalCredentials
        {
            get
            {
                return this.Credentials as CredentialModelBase;
            }
            set
            {
                base.Credentials = value;
            }
        }

        /// <summary>
        /// Backed by the application settings object; the setter changes the in-memory setting and
        /// does not save it.
        /// </summary>
        public bool LoadDetails
        {
            get
            {
                return Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalLoadDetails;
            }
            set
            {
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalLoadDetails = value;
                this.NotifyPropertyChangedEvent("LoadDetails");
            }
        }

        protected override IEnumerable<INotifyPropertyChanged> ConvertAddList(IList list)
        {
            return list.Cast<INotifyPropertyChanged>();
        }

        /// <summary>
        /// Keeps only transactions whose ToUpload is true; every item must be a TransactionBase or
        /// the cast throws.
        /// </summary>
        protected override IEnumerable<INotifyPropertyChanged> FilterAddList(IEnumerable<INotifyPropertyChanged> list)
        {
            return list.Cast<TransactionBase>().Where(e => e.ToUpload == true);
        }

        protected override void OnTransactionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnTransactionPropertyChanged(sender, e);

            if (e.PropertyName.Equals("ToUpload", StringComparison.InvariantCultureIgnoreCase))
            {
                var transaction = sender as TransactionBase;

                if (transaction != null)
                {
                    // for better performance only add and remove entries
                    if (transaction.ToUpload == true)
                    {
                        TransactionsChangedEvent(NotifyCollectionChangedAction.Add, new List<INotifyPropertyChanged> { transaction });
                    }
                    else
                    {
                        TransactionsChangedEvent(NotifyCollectionChangedAction.Remove, new List<INotifyPropertyChanged> { transaction });
                    }
                }
            }
        }

        /// <summary>
        /// Raises the cancel event first, so a detail load still running is stopped before a new
        /// one starts; without a subscriber to GetTransactionDetailsAsync nothing more happens.
        /// </summary>
        internal void GetTransactionDetailsAsyncEvent()
        {
            this.GetTransactionDetailsAsyncCancelEvent();

            if (this.GetTransactionDetailsAsync != null)
            {
                OnTransactionRefreshStarted();

                this.GetTransactionDetailsAsync(
                    this,
                    new AccountTransactionDetailsEventArgs(Credentials, Transactions.Cast<TransactionBase>()));
            }
        }

        public override void OnRefreshTransactionsAsyncFinished(object sender, AccountTransactionRefreshRequestEventArgs e)
        {
            base.OnRefreshTransactionsAsyncFinished(sender, e);

            // Details are loaded only when the setting is on and the refresh returned at least one
            // transaction; a null or empty result leaves Busy untouched.
            if (this.LoadDetails)
            {
                if (e.Result != null)
                {
                    if (e.Result.Count > 0)
                    {
                        Busy = true;
                        GetTransactionDetailsAsyncEvent();
                    }
                }
            }
        }

        internal void GetTransactionDetailsAsyncCancelEvent()
        {
            // The refresh is marked finished only when a cancel handler exists, so cancelling with
            // no subscriber raises nothing.
            if (this.GetTransactionDetailsAsyncCancel != null)
            {
                this.GetTransactionDetailsAsyncCancel(this, null);
                OnTransactionRefreshFinished();
            }
        }

        /// <summary>
        /// Ends the busy state and the refresh that were started when the details were requested.
        /// </summary>
        internal void OnGetTransactionDetailsAsyncFinished(object sender, EventArgs e)
        {
            Busy = false;
            OnTransactionRefreshFinished();
        }
        #endregion
    }
}
