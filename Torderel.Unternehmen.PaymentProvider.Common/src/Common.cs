/*
 * Provides the shared account model for payment providers. An account raises request events, the
 * handler fills the event-argument object with balance, currency or transaction results, and the
 * account then copies those results into its own observable state. Transactions live in an
 * observable collection. Its add and remove notifications attach or detach a handler on each item
 * and are forwarded as TransactionsChanged after conversion through the provider. Property changes
 * are announced either with an explicit name or by reading the calling setter from the stack.
 * Alongside sit a dictionary-backed credential store, a reflection-driven text builder that fills
 * a format template from property paths, and error carriers for provider failures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;

namespace Torderel.Unternehmen.PaymentProvider.Common
{
/// <summary>
/// Base arguments for account requests, carrying the credentials the handler should use; only
/// derived classes can replace them after construction.
/// </summary>
public class AccountEventArgs : EventArgs
{
    public AccountEventArgs(ICredentials credentials)
    {
        Credentials = credentials;
    } 
    public ICredentials Credentials { get; protected set; }
}


public class AccountBalanceRefreshRequestEventArgs : AccountEventArgs
{
    public AccountBalanceRefreshRequestEventArgs(ICredentials credentials) :
        base(credentials)
    {
    }

    /// <summary>
    /// Filled in by the handler; BalanceRefreshRequestEvent copies both results into the account
    /// after the handler returns, so leaving CurrencyResult unset makes the account's Currency
    /// null.
    /// </summary>
    public double BalanceResult { get; set; }
    public string CurrencyResult { get; set; }
}


public sealed class AccountTransactionRefreshRequestEventArgs : AccountEventArgs
{
    private IList<INotifyPropertyChanged> transactions;

    public DateTime From { get; protected set; }
    public DateTime To { get; protected set; }

    /// <summary>
    /// Created lazily on first read so a handler can call Result.Add directly; assigning null makes
    /// the next read return a fresh empty list.
    /// </summary>
    public IList<INotifyPropertyChanged> Result
    {
        get
        {
            if (transactions == null)
            {
                transactions = new List<INotifyPropertyChanged>();
            }

            return transactions;
        }

        set
        {
            transactions = value;
        }
    }

    public AccountTransactionRefreshRequestEventArgs(ICredentials credentials, DateTime from, DateTime to) :
        base(credentials)
    {
        From = from;
        To = to;
    }
} // class AccountTransactionRefreshRequestEventArgs


public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void NotifyPropertyChangedEvent()
    {
        // Is this method called directly from a property setter?
        var stackToTheCaller = new StackTrace().GetFrame(1);

        // Frame 1 is the immediate caller, so from a setter such as set_Balance the name becomes
        // "Balance"; from any other method the raw method name is sent.
        var propertyName = stackToTheCaller.GetMethod().Name.Replace("set_", "");
        NotifyPropertyChangedEvent(propertyName);
    }

    protected virtual void NotifyPropertyChangedEvent(string info)
    {
        // Copied to a local so that a handler unsubscribing between the null check and the call
        // cannot leave a null delegate to invoke.
        var temp = PropertyChanged;

        if (temp != null)
        {
            temp(this, new PropertyChangedEventArgs(info));
        }
    }
} // class NotifyPropertyChangedBase


public abstract class AccountBase : NotifyPropertyChangedBase, IAccount, INotifyProgressChanged
{
    public AccountBase(IPaymentProvider provider)
    {
        // Beim Initialisieren hinzufügen um sicher zu gehen dass niemand anderes das Transactions-Objekt überschreiben darf.
        AccountProvider = provider;
        balance = 0;
        // The starting currency is the ISO symbol of the machine's current region, for example
        // "EUR", until a balance refresh overwrites it.
        currency = System.Globalization.RegionInfo.CurrentRegion.ISOCurrencySymbol;
        Transactions = new ObservableCollection<INotifyPropertyChanged>();
        // Each added item gets OnTransactionPropertyChanged attached and each removed item has it
        // detached, so subclasses hear changes only from items still in the collection.
        Transactions.CollectionChanged += (sender, e) =>
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // FilterAddList narrows only what is forwarded to listeners; every item
                    // returned by ConvertAddList is still subscribed.
                    var addedList = this.ConvertAddList(e.NewItems);
                    addedList.ToList().ForEach(t => t.PropertyChanged += OnTransactionPropertyChanged);
                    TransactionsChangedEvent(e.Action, FilterAddList(addedList));
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var removedList = e.OldItems.Cast<INotifyPropertyChanged>();
                    removedList.ToList().ForEach(t => t.PropertyChanged -= OnTransactionPropertyChanged);
                    TransactionsChangedEvent(e.Action, removedList);
                    break;

                // Reset, Replace and Move are neither forwarded nor used to adjust subscriptions,
                // which is why CopyTransactionRefreshResult removes items one at a time instead of
                // clearing.
                default:
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    break;
            }
        };
    }

    public ICredentials Credentials
    {
        get { return credentials; }
        set
        {
            credentials = value;
            NotifyPropertyChangedEvent("Credentials");
        }
    }

    public IPaymentProvider AccountProvider { get; set; }

    public double Balance
    {
        get { return balance; }
        set
        {
            balance = value;
            NotifyPropertyChangedEvent("Balance");
        }
    }

    public string Currency
    {
        get { return currency; }
        set
        {
            currency = value;
            NotifyPropertyChangedEvent("Currency");
        }
    }

    public DateTime DateFrom
    {
        get { return dateFrom; }
        protected set { dateFrom = value; }
    }

    public DateTime DateTo
    {
        get { return dateTo; }
        protected set { dateTo = value; }
    }

    public ObservableCollection<INotifyPropertyChanged> Transactions
    {
        get { return transactions; }
        protected set { transactions = value; NotifyPropertyChangedEvent("Transactions"); }
    }

    public bool Busy
    {
        get { return busy; }
        set { busy = value; NotifyPropertyChangedEvent("Busy"); }
    }

    /// <summary>
    /// Conversion is done by the provider, so AccountProvider must be set before this or any
    /// forwarded collection change. Only what FilterAddList lets through is converted, as for
    /// the forwarded changes.
    /// </summary>
    public virtual IEnumerable<ICashLedgerItem> ConvertTransactions()
    {
        return AccountProvider.ConvertTransactions(FilterAddList(Transactions));
    }

    protected virtual void OnTransactionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    protected virtual IEnumerable<INotifyPropertyChanged> ConvertAddList(IList list)
    {
        return list.Cast<INotifyPropertyChanged>();
    }

    protected virtual IEnumerable<INotifyPropertyChanged> FilterAddList(IEnumerable<INotifyPropertyChanged> list)
    {
        return list;
    }

    /// <summary>
    /// Items are converted through the provider only when someone listens, and an empty conversion
    /// raises nothing; listeners receive ledger items, not the raw transactions.
    /// </summary>
    protected void TransactionsChangedEvent(NotifyCollectionChangedAction action, IEnumerable<INotifyPropertyChanged> sourceItems)
    {
        var temp = TransactionsChanged;

        if (temp != null)
        {
            var sent = AccountProvider.ConvertTransactions(sourceItems);

            if (sent.Any())
            {
                NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(action, sent.ToList());
                temp(this, args);
            }
        }
    }

    private void TransactionsChangedEvent(object sender, NotifyCollectionChangedEventArgs e)
    {
        var temp = TransactionsChanged;

        if (temp != null)
        {
            temp(sender, e);
        }
    }

    public event NotifyCollectionChangedEventHandler TransactionsChanged;

    /// <summary>
    /// Nothing happens without a handler, leaving Balance, Currency and Busy untouched. Busy is
    /// true for the handler's duration and is reset in finally even when the handler throws, the
    /// exception then reaching the caller.
    /// </summary>
    public virtual void BalanceRefreshRequestEvent()
    {
        var temp = BalanceRefreshRequested;

        if (temp != null)
        {
            Busy = true;
            try
            {
                var eventArgs = new AccountBalanceRefreshRequestEventArgs(this.Credentials);
                temp(this, eventArgs);
                this.Balance = eventArgs.BalanceResult;
                this.Currency = eventArgs.CurrencyResult;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Busy = false;
            }
        }
    } // void BalanceRefreshRequestEvent()

    public event EventHandler<AccountBalanceRefreshRequestEventArgs> BalanceRefreshRequested;

    /// <summary>
    /// Synchronous refresh: the handler fills eventArgs.Result before returning, after which the
    /// account's transactions are replaced by it and the date range is stored. Without a handler
    /// nothing changes.
    /// </summary>
    public void TransactionsRefreshRequest(DateTime from, DateTime to)
    {
        EventHandler<AccountTransactionRefreshRequestEventArgs> temp = TransactionsRefreshRequested;

        if (temp != null)
        {
            var eventArgs = new AccountTransactionRefreshRequestEventArgs(Credentials, from, to);
            temp(this, eventArgs);

            CopyTransactionRefreshResult(eventArgs);
        }
    } // void TransactionsRefreshRequest(DateTime from, DateTime to)

    public event EventHandler<AccountTransactionRefreshRequestEventArgs> TransactionsRefreshRequested;

    /// <summary>
    /// Starts an asynchronous refresh: TransactionRefreshStarted fires before Busy is set, and Busy
    /// stays true until OnRefreshTransactionsAsyncFinished is called with the filled arguments.
    /// </summary>
    public void TransactionsRefreshRequestAsync(DateTime from, DateTime to)
    {
        var temp = TransactionsRefreshRequestedAsync;

        if (temp != null)
        {
            OnTransactionRefreshStarted();
            Busy = true;
            temp(this, new AccountTransactionRefreshRequestEventArgs(Credentials, from, to));
        }
    }

    public event EventHandler<AccountTransactionRefreshRequestEventArgs> TransactionsRefreshRequestedAsync;

    public event EventHandler TransactionsRefreshRequestAsyncCanceled;

    /// <summary>
    /// Completes the asynchronous refresh in this order: results copied in, Busy cleared,
    /// TransactionRefreshFinished raised, so finished listeners already see the new transactions.
    /// </summary>
    public virtual void OnRefreshTransactionsAsyncFinished(object sender, AccountTransactionRefreshRequestEventArgs e)
    {
        CopyTransactionRefreshResult(e);
        this.Busy = false;
        this.OnTransactionRefreshFinished();
    }

    public event EventHandler TransactionRefreshStarted;

    public void OnTransactionRefreshStarted()
    {
        EventHandler handler = TransactionRefreshStarted;

        if (handler != null)
        {
            // Listeners receive null rather than EventArgs.Empty.
            handler(this, null);
        }
    }

    public event EventHandler TransactionRefreshFinished;

    public void OnTransactionRefreshFinished()
    {
        EventHandler handler = this.TransactionRefreshFinished;

        if (handler != null)
        {
            handler(this, null);
        }
    }

    private void CopyTransactionRefreshResult(AccountTransactionRefreshRequestEventArgs eventArgs)
    {
        // Copied to a list first because removing while enumerating the collection itself would
        // throw; each Remove raises a Remove notification that detaches the item's handler and is
        // forwarded.
        this.Transactions.ToList().ForEach((e) => Transactions.Remove(e));
        // Result items are then added one by one, each raising its own Add notification.
        eventArgs.Result.ToList().ForEach(Transactions.Add);
        this.DateFrom = eventArgs.From;
        this.DateTo = eventArgs.To;
    }

    public event ProgressChangedEventHandler ProgressChanged;

    protected virtual void ProgressChangedEvent(object userState)
    {
        // A percentage of -1 marks a message that carries no progress value.
        this.ProgressChangedEvent(-1, userState);
    }

    protected virtual void ProgressChangedEvent(int progressPercent, object userState)
    {
        var temp = this.ProgressChanged;

        // LastMessage is updated even when nobody listens; userState must not be null because
        // ToString is called on it.
        this.LastMessage = userState.ToString();

        if (temp != null)
        {
            temp(this, new ProgressChangedEventArgs(progressPercent, userState));
        }
    }

    public string LastMessage { get; protected set; }

    #region Member
    private ICredentials credentials;
    private double balance;
    private string currency;
    private DateTime dateFrom;
    private DateTime dateTo;
    private ObservableCollection<INotifyPropertyChanged> transactions;
    private bool busy;
    #endregion
}


public abstract class CredentialBase : NotifyPropertyChangedBase, ICredentials
{
    public abstract bool IsAppropriate();

    /// <summary>
    /// Created lazily on first access; assigning a new dictionary raises PropertyChanged with the
    /// name "Credentials".
    /// </summary>
    protected IDictionary<string, object> Credentials
    {
        get
        {
            if (credentials == null)
            {
                credentials = new Dictionary<string, object>();
            }

            return credentials;
        }
        set
        {
            this.credentials = value;
            OnPropertyChanged("Credentials");
        }
    }

    /// <summary>
    /// Reading a missing key yields null instead of throwing.
    /// </summary>
    public object this[string index]
    {
        get
        {
            object value;
            if (Credentials.TryGetValue(index, out value))
            {
                return value;
            }
            else
            {
                return null;
            }
        }

        // Setting an existing key to null removes it without notification, and setting it to an
        // equal value does nothing. A new key is added even with a null value and raises
        // PropertyChanged with the key as property name.
        set
        {
            if (Credentials.ContainsKey(index))
            {
                if (value != null)
                {
                    if (!value.Equals(Credentials[index]))
                    {
                        Credentials[index] = value;
                        OnPropertyChanged(index);
                    }
                }
                else
                {
                    Credentials.Remove(index);
                }
            }
            else
            {
                Credentials.Add(index, value);
                OnPropertyChanged(index);
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the PropertyChanged event declared in this class.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        var temp = PropertyChanged;

        if (temp != null)
        {
            temp(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    private IDictionary<string, object> credentials;
} // abstract class CredentialBase


/// <summary>
/// Builds text from a template of the form "format,path,path", e.g. "Balance {0}
/// {1},Balance,Currency". Each entry after the first is a dot-separated chain of public instance
/// property names resolved against sourceType once, in the constructor.
/// </summary>
public class GenericTextCreatorStrategy : ITextCreatorStrategy
{
    public GenericTextCreatorStrategy(Type sourceType, String template)
    {
        // Because the split is on every comma, the format part itself cannot contain a comma.
        var parts = template.Split(',');
        this.Template = parts[0];
        this.ArgInfos = new List<IList<System.Reflection.PropertyInfo>>();
        for (var i = 1; i < parts.Count(); i++)
        {
            var list = new List<System.Reflection.PropertyInfo>();
            var localSourceType = sourceType;

            foreach (var propertyName in parts[i].Split('.'))
            {
                // Names are trimmed before matching, so "Date. Year" resolves; an unknown name
                // makes First throw InvalidOperationException here. The next segment is looked up
                // on this property's declared type.
                var pinfo = localSourceType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                    .First(e => (e.Name == propertyName.Trim()));
                list.Add(pinfo);
                localSourceType = pinfo.PropertyType;
            }

            this.ArgInfos.Add(list);
        }
    }

    protected string Template { get; set; }

    protected IList<IList<System.Reflection.PropertyInfo>> ArgInfos { get; set; }

    /// <summary>
    /// Each path is walked from source; a null along the way stops the walk and null becomes that
    /// argument. With "Balance {0} {1},Balance,Currency" and an account holding 12.5 and "EUR", the
    /// result is "Balance 12.5 EUR", the number formatted by the current culture.
    /// </summary>
    public string CreateText(object source)
    {
        // Without paths the template is returned as is, so braces in it are not interpreted.
        if (ArgInfos.Count == 0)
        {
            return this.Template;
        }

        var argList = new List<object>();
        foreach (var list in ArgInfos)
        {
        var value = source;
            foreach (var info in list)
            {
                if (value == null)
                {
                    break;
                }

                value = info.GetValue(value, null);
            }

            argList.Add(value);
        }

        // A formatting failure, such as a placeholder {2} with only two paths, yields an empty
        // string instead of an exception.
        var text = "";
        try
        {
            text = string.Format(this.Template, argList.ToArray<object>());
        }
        catch
        {
            // no text created
        }

         return text;
    }

    /// <summary>
    /// Lets the strategy be passed wherever a TextCreatorStrategy is expected, by wrapping
    /// CreateText.
    /// </summary>
    public static implicit operator TextCreatorStrategy(GenericTextCreatorStrategy source)
    {
        return new TextCreatorStrategy(source.CreateText);
    }
}


/// <summary>
/// Holds one error reported by a payment service as a code with short and long messages.
/// </summary>
public class PaymentProviderError
{
    public PaymentProviderError()
    {
    }

    public string ErrorCode { get; set; }
    public string ShortMessage { get; set; }
    public string LongMessage { get; set; }
}


public class PaymentProviderErrorEventArgs : EventArgs
{
    public PaymentProviderErrorEventArgs()
    {
    }

    public string Context { get; set; }
    public Exception Exception { get; set; }
}


/// <summary>
/// Collects PaymentProviderError entries through AddError; FirstError returns the earliest added
/// one, or null when none were added.
/// </summary>
public class PaymentProviderServiceException : Exception
{
    private IList<PaymentProviderError> errors;

    public PaymentProviderServiceException()
    {
        this.errors = new List<PaymentProviderError>();
    }


    public void AddError(PaymentProviderError error)
    {
        this.errors.Add(error);
    }

    public PaymentProviderError FirstError()
    {
        if (errors != null && errors.Count > 0)
        {
            return errors[0];
        }
        else
        {
            return null;
        }
    }

}
}
