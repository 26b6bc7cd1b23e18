/*
 * Provides the shared service logic for PayPal accounts, which the live and file-replay variants
 * build on. Transactions are split into separate gross and fee cash-ledger items. Transaction
 * refreshes go to one of two abstract paging strategies, chosen by a setting. When an account is
 * attached, its transaction-detail requests are routed to an abstract handler that each subclass
 * supplies. Configuration is read on every access, so setting changes take effect without caching.
 */
using Torderel.Unternehmen.PaymentProvider.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Text;

namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
  internal abstract class ProviderModelBase : ProviderBase
  {
    protected event EventHandler GetTransactionDetailsAsyncFinished;

    public override string Caption { get { return "PayPal"; } }

    /// <summary>
    /// Reads the UseReceiptId app setting on every access; a missing or unparsable value leaves
    /// result at false.
    /// </summary>
    public bool UseReceiptId
    {
      get
      {
        string configValue = ConfigurationManager.AppSettings.Get("UseReceiptId");
        bool result = false;
        bool.TryParse(configValue, out result);
        return result;
      }
    }

    protected abstract void OnGetTransactionDetailsAsyncInternal(object sender, AccountTransactionDetailsEventArgs accountTransactionDetailsEventArgs);

    /// <summary>
    /// Each transaction yields zero, one or two ledger items, gross first and then fee, so a
    /// payment with a fee becomes two separate entries. Items that are not TransactionBase make the
    /// cast throw.
    /// </summary>
    public override IEnumerable<ICashLedgerItem> ConvertTransactions(IEnumerable<INotifyPropertyChanged> transactions)
    {
      IList<ICashLedgerItem> result = new List<ICashLedgerItem>();
      foreach (TransactionBase transaction in transactions.Cast<TransactionBase>())
      {
        // If transaction is a fee only, grossAmount is null.
        if (transaction.GrossAmount != 0.0)
          result.Add(new GrossCashLedgerItem(transaction));
        // If transaction has no fee, feeAmount is null.
        if (transaction.FeeAmount != 0.0)
        {
          result.Add(new FeeCashLedgerItem(transaction));
        }
      }

      return result;
    }

    /// <summary>
    /// Builds a one-line description of the counterparty. It uses the InfoTemplate setting when no
    /// invoice details were fetched, and assembles the description from the invoice fields
    /// otherwise.
    /// </summary>
    private string CreateTransactionExtendInfo(TransactionBase transaction, string typeName)
    {
      StringBuilder infoBuilder = new StringBuilder();
      if (transaction.InvoiceInformation == null)
      {
        // The template receives six arguments in this order: typeName, name or "-", email or "-",
        // state, timestamp and transaction id.
        infoBuilder.Append(string.Format(Properties.Settings.Default.InfoTemplate, typeName,
          string.IsNullOrEmpty(transaction.Name) ? "-" : transaction.Name,
          string.IsNullOrEmpty(transaction.Email) ? "-" : transaction.Email,
          transaction.State, transaction.Timestamp, transaction.TransactionId));
        return infoBuilder.ToString();
      }
      else
      {
        // Name
        if (!string.IsNullOrEmpty(transaction.InvoiceInformation.Name))
        {
          infoBuilder.Append(transaction.InvoiceInformation.Name);
        }
        else if (!string.IsNullOrEmpty(transaction.Name))
        {
          infoBuilder.Append(transaction.Name);
        }
        else
        {
          infoBuilder.Append(transaction.Email);
        }
        // Address
        if (!string.IsNullOrEmpty(transaction.InvoiceInformation.Street))
        {
          infoBuilder.Append(string.Format(", {0}", transaction.InvoiceInformation.Street));
        }

        if (!string.IsNullOrEmpty(transaction.InvoiceInformation.AdditionalStreetInfo))
        {
          infoBuilder.Append(string.Format(", {0}", transaction.InvoiceInformation.AdditionalStreetInfo));
        }

        // Country and postal code are only written when a city is present, e.g. city "Berlin",
        // country "Germany", postal "10115" gives ", (Germany) 10115 Berlin".
        if (!string.IsNullOrEmpty(transaction.InvoiceInformation.CityName))
        {
          infoBuilder.Append(",");
          if (!string.IsNullOrEmpty(transaction.InvoiceInformation.CountryName))
          {
            infoBuilder.Append(string.Format(" ({0})", transaction.InvoiceInformation.CountryName));
          }

          if (!string.IsNullOrEmpty(transaction.InvoiceInformation.PostalCode))
          {
            infoBuilder.Append(string.Format(" {0}", transaction.InvoiceInformation.PostalCode));
          }

          infoBuilder.Append(string.Format(" {0}", transaction.InvoiceInformation.CityName));
        }

        // ReceiptId or TransactionId
        if (!string.IsNullOrEmpty(transaction.InvoiceInformation.ReceiptID))
        {
          infoBuilder.Append(string.Format(", {0}", transaction.InvoiceInformation.ReceiptID));
        }
        else
        {
          infoBuilder.Append(string.Format(", {0}", transaction.TransactionId));
        }

        return infoBuilder.ToString();
      }
    }

    protected override void RefreshTransactionsInternal(object sender, AccountTransactionRefreshRequestEventArgs e)
    {
      // The sender is cast with as, so a sender that is not a BackgroundWorker reaches the loaders
      // as null.
      BackgroundWorker backgroundWorker = sender as BackgroundWorker;

      // The ServersidePaging setting selects which abstract loading strategy the subclass runs.
      if (Properties.Settings.Default.ServersidePaging)
      {
        LoadTransactionsServersidePaged(backgroundWorker, e);
      }
      else
      {
        LoadTransactionsEquablyPaged(backgroundWorker, e);
      }
    }

    protected override Common.IAccount CreateAccount(Common.ICredentials credentials)
    {
      ProgressChangedEvent(Properties.Resources.AccountOpen);

      return new AccountModel(this) { Credentials = credentials };
    }

    protected override void AttachAccount(Common.IAccount account)
    {
      // The base registration runs before the detail handler is hooked up.
      base.AttachAccount(account);

      AccountModel apiAccount = account as AccountModel;

      // The account is expected to be an AccountModel, so that its detail requests reach
      // OnGetTransactionDetailsAsync and through it the subclass handler.
      apiAccount.GetTransactionDetailsAsync += OnGetTransactionDetailsAsync;
    }

    protected void OnGetTransactionDetailsAsync(object sender, AccountTransactionDetailsEventArgs accountTransactionDetailsEventArgs)
    {
      OnGetTransactionDetailsAsyncInternal(sender, accountTransactionDetailsEventArgs);
    }

    protected abstract void LoadTransactionsServersidePaged(BackgroundWorker backgroundWorker,
      AccountTransactionRefreshRequestEventArgs e);

    protected abstract void LoadTransactionsEquablyPaged(BackgroundWorker backgroundWorker,
      AccountTransactionRefreshRequestEventArgs e);

    /// <summary>
    /// Estimates a page count from the last successful page size, assuming pages of twice that
    /// size. For example, a size of 100 and a frameSize of 1000 give 1000/200 = 5. A stored size of
    /// zero or less always gives 1.
    /// </summary>
    protected int DefaultPageCount(int frameSize)
    {
      int result;

      if (Properties.Settings.Default.LastSuccessfullPageSize > 0)
      {
        if ((Properties.Settings.Default.LastSuccessfullPageSize * 2) < frameSize)
        {
          result = (int) (frameSize/(Properties.Settings.Default.LastSuccessfullPageSize*2.0));
          if (result < 1)
            result = 1;
        }
        else
        {
          // A frame no longer than two stored page sizes fits into one page.
          result = 1;
        }
      }
      else
      {
        result = 1;
      }

      return result;
    }
  }
}
