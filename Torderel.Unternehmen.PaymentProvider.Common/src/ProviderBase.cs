/*
 * Base of every payment provider model. It opens accounts (create, attach, read the balance) and
 * answers the requests an attached account raises: balance and transaction refreshes, the
 * asynchronous one on a BackgroundWorker that the account can cancel. Progress and errors are
 * reported through ProgressChanged and ProviderErrorOccured.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torderel.Unternehmen.PaymentProvider.Common
{
public abstract class ProviderBase : IPaymentProvider, INotifyProgressChanged
{
    public abstract string Caption { get; }

    public abstract ICredentials CreateCredentials();

    public abstract IEnumerable<ICashLedgerItem> ConvertTransactions(IEnumerable<INotifyPropertyChanged> transactions);

    protected abstract IAccount CreateAccount(ICredentials credentials);

    protected abstract void RefreshBalanceInternal(object sender, AccountBalanceRefreshRequestEventArgs e);

    protected abstract void RefreshTransactionsInternal(object sender, AccountTransactionRefreshRequestEventArgs e);

    /// <summary>
    /// Creates the account, attaches it and reads its balance. Any error is reported through
    /// OnProviderError and no account is returned.
    /// </summary>
    public IAccount OpenAccount(ICredentials credentials)
    {
        try
        {
            var account = CreateAccount(credentials);
            AttachAccount(account);
            ((AccountBase)account).BalanceRefreshRequestEvent();
            return account;
        }
        catch (Exception ex)
        {
            OnProviderError("Fehler beim Öffnen des Kontos", ex);
            return null;
        }
        finally
        {
            ProgressChangedEvent(string.Empty);
        }
    }

    /// <summary>
    /// Routes the account's requests to this provider; the account must be an AccountBase.
    /// </summary>
    protected virtual void AttachAccount(IAccount account)
    {
        var accountBase = (AccountBase)account;

        accountBase.BalanceRefreshRequested += RefreshBalanceInternal;
        accountBase.TransactionsRefreshRequested += RefreshTransactionsInternal;
        accountBase.TransactionsRefreshRequestedAsync += (sender, e) =>
        {
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            EventHandler cancelEvent = (cancelSender, cancelEventArgs) => worker.CancelAsync();
            accountBase.TransactionsRefreshRequestAsyncCanceled += cancelEvent;

            worker.DoWork += (doWorkSender, doWorkEventArgs) => RefreshTransactionsInternal(worker, e);
            worker.RunWorkerCompleted += (completedSender, completedEventArgs) =>
            {
                accountBase.TransactionsRefreshRequestAsyncCanceled -= cancelEvent;

                // Bei einem Fehler bleiben die bisherigen Transaktionen des Kontos stehen.
                if (completedEventArgs.Error != null)
                {
                    OnProviderError("Fehler beim Abruf der Transaktionen", completedEventArgs.Error);
                    accountBase.Busy = false;
                    accountBase.OnTransactionRefreshFinished();
                }
                else
                {
                    accountBase.OnRefreshTransactionsAsyncFinished(worker, e);
                }
            };

            worker.RunWorkerAsync();
        };
    }

    public event EventHandler<PaymentProviderErrorEventArgs> ProviderErrorOccured;

    protected void OnProviderError(string context, Exception exception)
    {
        var temp = ProviderErrorOccured;

        if (temp != null)
        {
            temp(this, new PaymentProviderErrorEventArgs { Context = context, Exception = exception });
        }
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

        this.LastMessage = userState.ToString();

        if (temp != null)
        {
            temp(this, new ProgressChangedEventArgs(progressPercent, userState));
        }
    }

    public string LastMessage { get; protected set; }
}
}
