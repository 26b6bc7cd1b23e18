/*
 * Replays recorded PayPal responses instead of calling the service. Each operation reads its
 * recorded request/response pairs through RequestResponseReader, using the operation name as the
 * key. Balance comes from the first recorded response, and transactions are collected from every
 * recorded search response in order. Transaction details are looked up by transaction id on a
 * cancellable background worker. Progress is reported through ProgressChangedEvent, and short
 * sleeps space out the replay.
 */
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal.Diagnostics;
using Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.File
{
  internal sealed class FileBasedProviderModel : ProviderModelBase
  {
    /// <summary>
    /// Sent as the Version field of every detail request built by CreateTransactionDetailsRequest.
    /// </summary>
    private const string PayPalApiVersion = "114.0";

    /// <summary>
    /// Always returns the same fixed sandbox credentials, whatever account is used.
    /// </summary>
    public override ICredentials CreateCredentials()
    {
      ProgressChangedEvent(Properties.Resources.AccountInit);
      return new SandboxCredentialModel
      {
        Username = "seller_api1.shop.example",
        Password = string.Empty,
        Signature = "<API_SIGNATURE>"
      };
    }

    /// <summary>
    /// Splits transactions like the base version but casts to SandboxTransaction, so any other
    /// transaction type throws InvalidCastException.
    /// </summary>
    public override IEnumerable<ICashLedgerItem> ConvertTransactions(IEnumerable<INotifyPropertyChanged> transactions)
    {
      IList<ICashLedgerItem> result = new List<ICashLedgerItem>();
      foreach (SandboxTransaction transaction in transactions.Cast<SandboxTransaction>())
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

    protected override void RefreshBalanceInternal(object sender, AccountBalanceRefreshRequestEventArgs e)
    {
      RequestResponseReader<GetBalanceReq, GetBalanceResponseType> reader =
        new RequestResponseReader<GetBalanceReq, GetBalanceResponseType>("GetBalance");
      IList<RequestResponsePair<GetBalanceReq, GetBalanceResponseType>> requestsResponses = reader.Read();

      // With no recordings, the result is set to the sentinel balance -1 and currency "XXX"
      // instead of throwing.
      if (requestsResponses == null)
      {
        e.BalanceResult = -1;
        e.CurrencyResult = "XXX";
        return;
      }

      // Only the first recorded balance response is used; later pairs are ignored.
      GetBalanceResponseType balanceResponse = requestsResponses[0].Response;

      if (balanceResponse.Errors == null)
      {
        // Parsed with the invariant culture so that a recorded "12.34" reads the same under any
        // system locale.
        e.BalanceResult = Convert.ToDouble(balanceResponse.Balance.Value, CultureInfo.InvariantCulture);
        e.CurrencyResult = balanceResponse.Balance.currencyID.ToString();
      }
      else
      {
        throw balanceResponse.Errors.ToException();
      }
    }

    /// <summary>
    /// Overrides the base dispatch, so the paging settings and both load strategies are bypassed
    /// for recorded data.
    /// </summary>
    protected override void RefreshTransactionsInternal(object sender, AccountTransactionRefreshRequestEventArgs e)
    {
      RequestResponseReader<TransactionSearchRequest, TransactionSearchResponse> reader =
       new RequestResponseReader<TransactionSearchRequest, TransactionSearchResponse>("TransactionSearch");

      IList<RequestResponsePair<TransactionSearchRequest, TransactionSearchResponse>> requestsResponses = reader.Read();

      if (requestsResponses == null)
      {
        return;
      }

      DateTime currentStartDate = e.From.ToUniversalTime();
      DateTime endDate = e.To.ToUniversalTime();

      TimeSpan fullSpan = endDate - currentStartDate;
      // Total span in seconds, which is the denominator for the percentage reported while 11002
      // responses are handled.
      int fullSeconds = (int)fullSpan.TotalSeconds;

      // Starts at -1, so the progress text for successful responses shows -1 until an 11002
      // response has set a real value.
      int currentSeconds = -1;
      DateTime currentEndDate = endDate;

      foreach (RequestResponsePair<TransactionSearchRequest, TransactionSearchResponse> pair in requestsResponses)
      {
        TransactionSearchResponse responseType = pair.Response;

        TransactionSearchResponseType response = responseType.TransactionSearchResponse1;

        if (response.Errors == null)
        {
          ProgressChangedEvent(100, string.Format(Common.Properties.Resources.TransactionsRefreshing, currentSeconds));

          // A successful response with no transactions adds nothing but still counts as one
          // replayed page.
          if (response.PaymentTransactions != null)
          {
            var result =
              response.PaymentTransactions.ToList();
            result.ForEach(transaction => e.Result.Add((SandboxTransaction)transaction));
          }
        }
        else if (response.Errors.Any(error => error.ErrorCode == "11002"))
        {
          // The earliest timestamp in the response becomes the new boundary. With endDate 12:00, a
          // minimum of 10:00 and a one-day span, this gives 7200 s and a progress of
          // (7200/86400)*100 = 8.
          currentEndDate = response.PaymentTransactions.Min(transaction => transaction.Timestamp.ToUniversalTime());
          currentSeconds = (int)(endDate - currentEndDate).TotalSeconds;
          ProgressChangedEvent((int)(((double) currentSeconds / fullSeconds) * 100), string.Format(Common.Properties.Resources.TransactionsRefreshing, currentSeconds));

          // Only transactions strictly later than the boundary are added, so those at exactly the
          // earliest timestamp are left out of this page.
          var collection = response.PaymentTransactions.Where(transaction => transaction.Timestamp.ToUniversalTime() > currentEndDate).ToList();
          collection.ForEach(transaction => e.Result.Add((SandboxTransaction)transaction));
        }
        else
        {
          throw response.Errors.ToException();
        }

        // Waits 250 ms between recorded responses, also after the last one.
        Thread.Sleep(250);
      }
    }

    protected override Common.IAccount CreateAccount(Common.ICredentials credentials)
    {
      ProgressChangedEvent(Properties.Resources.AccountOpen);
      return new AccountModel(this) { Credentials = credentials };
    }

    protected override void OnGetTransactionDetailsAsyncInternal(object sender,
      AccountTransactionDetailsEventArgs accountTransactionDetailsEventArgs)
    {
      // Each call gets its own worker, and the account's cancel event is wired to that worker's
      // CancelAsync.
      BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = true };
      EventHandler cancelEvent = (cancelEventSender, cancelEventEventArgs) => worker.CancelAsync();

      AccountModel apiAccount = sender as AccountModel;
      if (apiAccount != null)
        apiAccount.GetTransactionDetailsAsyncCancel += cancelEvent;

      SandboxCredentialModel sandboxCredentials = (SandboxCredentialModel)accountTransactionDetailsEventArgs.Credentials;

      worker.DoWork += (doWorkSender, doWorkEventArgs) =>
                       {
                         // Only transactions without InvoiceInformation are processed. A
                         // transaction whose details were filled earlier is skipped on later
                         // calls.
                         var pendingTransactions = accountTransactionDetailsEventArgs.Transactions.Where(e => e.InvoiceInformation == null).ToList();
                         int totalCount = pendingTransactions.Count();

                         RequestResponseReader<GetTransactionDetailsReq, GetTransactionDetailsResponseType> reader =
                           new RequestResponseReader<GetTransactionDetailsReq, GetTransactionDetailsResponseType>(
                             "GetTransactionDetails");
                         IList<RequestResponsePair<GetTransactionDetailsReq, GetTransactionDetailsResponseType>> requestsResponses = reader.Read();

                         // With no recordings, the worker ends without cancelling, so completion
                         // still reports a finished run.
                         if (requestsResponses == null)
                         {
                           return;
                         }

                         IDictionary<string, GetTransactionDetailsResponseType> responses =
                           new Dictionary<string, GetTransactionDetailsResponseType>();

                         foreach (RequestResponsePair<GetTransactionDetailsReq, GetTransactionDetailsResponseType> item in
                           requestsResponses)
                         {
                           string transactionId = item.Request.GetTransactionDetailsRequest.TransactionID;
                           // Dictionary.Add throws if two recorded requests share a transaction
                           // id.
                           responses.Add(transactionId, item.Response);
                         }

                         for (int i = 0; i < totalCount; i++)
                         {
                           // Cancellation is checked before each transaction, so the current item
                           // always finishes and nothing after it starts.
                           if (worker.CancellationPending)
                           {
                             doWorkEventArgs.Cancel = true;
                             break;
                           }

                           TransactionBase transaction = pendingTransactions.ElementAt
                             (i);
                           // Progress counts from 1, e.g. the second of four transactions reports
                           // (2/4)*100 = 50.
                           ProgressChangedEvent((int)(((double)(i + 1) / totalCount) * 100), string.Format("Details werden abgerufen ({0} von {1})", i + 1, totalCount));

                           GetTransactionDetailsReq transactionDetailsRequest = CreateTransactionDetailsRequest(transaction);
                           // The indexer throws KeyNotFoundException when a pending transaction
                           // has no recorded response with the same id.
                           transaction.InvoiceInformation = DownloadTransactionDetail(transactionDetailsRequest, responses[transaction.TransactionId]);

                           Thread.Sleep(100);
                         }
                       };

      worker.RunWorkerCompleted += (completedSender, completedEventArgs) =>
                                   {
                                     // The cancel handler is removed so the account does not keep
                                     // the finished worker reachable.
                                     if (apiAccount != null)
                                       apiAccount.GetTransactionDetailsAsyncCancel -= cancelEvent;

                                     // The finished notification is sent only if the run was not
                                     // cancelled and the sender is an account, and completedEventArgs is passed on as it is.
                                     if (!completedEventArgs.Cancelled && apiAccount != null)
                                       apiAccount.OnGetTransactionDetailsAsyncFinished(completedEventArgs,
                                         accountTransactionDetailsEventArgs);

                                     // An empty message clears the progress text after every run.
                                     ProgressChangedEvent(string.Empty);
                                   };

      worker.RunWorkerAsync();
    }

    /// <summary>
    /// Turns a recorded detail response into invoice information. It returns null for error 10004,
    /// which leaves the transaction pending, and throws for any other error.
    /// </summary>
    private IInvoiceInformation DownloadTransactionDetail(GetTransactionDetailsReq request, GetTransactionDetailsResponseType response)
    {
      if (response.Errors != null)
      {
        // 10004 means:
        // "Transaction refused because of an invalid argument. See additional error fields for details."
        // The transaction may not exist in "Modus Account" but was listed in the transaction search.
        if (response.Errors.Any(e => e.ErrorCode == "10004"))
        {
          return null;
        }
        else
        {
          throw response.Errors.ToException();
        }
      }

      // An empty object, not null, is returned when no details are present, so the transaction
      // counts as fetched.
      InvoiceInformation result = new InvoiceInformation();
      if (response.PaymentTransactionDetails == null)
      {
        return result;
      }

      if (response.PaymentTransactionDetails.PayerInfo != null)
      {
        PayerInfoType payerInfo = response.PaymentTransactionDetails.PayerInfo;
        if (payerInfo.Address != null)
        {
          var address = response.PaymentTransactionDetails.PayerInfo.Address;
          result.Name = address.Name;
          result.Street = address.Street1;
          result.AdditionalStreetInfo = address.Street2;
          result.PostalCode = address.PostalCode;
          result.CityName = address.CityName;
          result.CountryName = address.CountryName;
        }
      }
      // The UseReceiptId setting picks the receipt source. When it is false, the InvoiceID comes
      // from the payment item info; when it is true, the ReceiptID comes from the payment info.
      if (response.PaymentTransactionDetails.PaymentItemInfo != null)
      {
        PaymentItemInfoType paymentItemInfo = response.PaymentTransactionDetails.PaymentItemInfo;
        if (!UseReceiptId)
          FillReceiptId(result, paymentItemInfo);
      }
      if (response.PaymentTransactionDetails.PaymentInfo != null)
      {
        PaymentInfoType paymentInfo = response.PaymentTransactionDetails.PaymentInfo;
        if (UseReceiptId)
          FillReceiptId(result, paymentInfo);
        result.ShipAmount = paymentInfo.ShipAmount;
        result.ExchangeRate = paymentInfo.ExchangeRate;
        if (paymentInfo.TaxAmount != null)
        {
          double taxAmount = 0.0;
          // Parsed with the invariant culture, like the balance. If parsing fails, TaxAmount keeps
          // its default, but the currency is still set.
          if (double.TryParse(paymentInfo.TaxAmount.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out taxAmount))
          {
            result.TaxAmount = taxAmount;
          }
          result.TaxCurrency = paymentInfo.TaxAmount.currencyID.ToString();
        }
      }

      return result;
    }

    /// <summary>
    /// Both overloads leave ReceiptID untouched when their source is null.
    /// </summary>
    private void FillReceiptId(InvoiceInformation result, PaymentInfoType paymentInfo)
    {
      if (paymentInfo == null)
        return;

      result.ReceiptID = paymentInfo.ReceiptID;
    }

    private void FillReceiptId(InvoiceInformation result, PaymentItemInfoType paymentItemInfo)
    {
      if (paymentItemInfo == null)
        return;

      result.ReceiptID = paymentItemInfo.InvoiceID;
    }

    /// <summary>
    /// Only the transaction id and the API version are set on the request.
    /// </summary>
    private GetTransactionDetailsReq CreateTransactionDetailsRequest(TransactionBase transaction)
    {
      return new GetTransactionDetailsReq
      {
        GetTransactionDetailsRequest = new GetTransactionDetailsRequestType
        {
          TransactionID = transaction.TransactionId,
          Version = PayPalApiVersion
        }
      };
    }

    /// <summary>
    /// Never reached through RefreshTransactionsInternal, which this class overrides without
    /// calling the base version.
    /// </summary>
    protected override void LoadTransactionsServersidePaged(BackgroundWorker backgroundWorker,
      AccountTransactionRefreshRequestEventArgs e)
    {
      throw new NotSupportedException();
    }

    protected override void LoadTransactionsEquablyPaged(BackgroundWorker backgroundWorker,
      AccountTransactionRefreshRequestEventArgs e)
    {
      throw new NotSupportedException();
    }
  }
}
