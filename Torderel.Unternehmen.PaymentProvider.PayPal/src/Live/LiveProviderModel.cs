/*
 * Builds WCF clients for the payment service's SOAP interface and uses them to read the account
 * balance, search transactions for a date range and download invoice details for each transaction.
 * Every client created by one instance shares the binding and the two endpoint addresses, which
 * are built lazily on first use. CreateClient chooses between signature and certificate access
 * from the credentials. Two paging strategies fill e.Result: one narrows the window from the end
 * date whenever the server reports too many results, the other splits the range into equal slices
 * and doubles their number until every slice loads. Detail loading runs on a BackgroundWorker that
 * the account can cancel, and all calls are logged through RequestResponseRecorder.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal.Diagnostics;
using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;
using System.Collections.Generic;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Live
{
    internal sealed class LiveProviderModel : ProviderModelBase
    {
        /// <summary>
        /// Sent as Version in every balance, search and detail request built here, so all calls ask
        /// for the same API version.
        /// </summary>
        private const string PayPalApiVersion = "114.0";

        internal LiveProviderModel()
        {
        }

        public static System.Net.IWebProxy Proxy { get; set; }

        private BasicHttpBinding payPalBinding;

        /// <summary>
        /// Built once per instance on first access and then reused by every client from
        /// CreateClient, so timeouts and message size are read from settings only once.
        /// </summary>
        private BasicHttpBinding PayPalBinding
        {
            get
            {
                if (this.payPalBinding == null)
                {
                    // Use TLS 1.2 because PayPal has deprecated TLS 1.1 and TLS 1.2 is mostly supported since Windows 7 SP1.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                    // The protocol assignment above is process-wide: it replaces the enabled
                    // protocol set for every HTTP connection in the process, not only for this
                    // binding.
                    this.payPalBinding = new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                    {
                        OpenTimeout = new TimeSpan(0, Settings.Default.CommunicationTimeOutMinutes, 0),
                        SendTimeout = new TimeSpan(0, Settings.Default.CommunicationTimeOutMinutes, 0),
                        ReceiveTimeout = new TimeSpan(0, 10, 0),
                        CloseTimeout = new TimeSpan(0, Settings.Default.CommunicationTimeOutMinutes, 0),
                        MaxReceivedMessageSize = Settings.Default.CommunicationMessageSize,
                        UseDefaultWebProxy = true
                    };
                    // The transport starts without HTTP client authentication; CreateClient
                    // switches it to Certificate for accounts that have no signature and back to
                    // None for accounts with one.
                    payPalBinding.Security.Transport = new HttpTransportSecurity
                                                       {
                                                           ClientCredentialType = HttpClientCredentialType.None,
                                                           ProxyCredentialType = HttpProxyCredentialType.None,
                                                           Realm = ""
                                                       };

                    payPalBinding.Security.Message = new BasicHttpMessageSecurity
                    {
                        ClientCredentialType = BasicHttpMessageCredentialType.UserName,
                        AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default
                    };
                    // Proxy authentication is set to Basic only when the helper reports that the
                    // proxy needs credentials.
                    if (ProxyCredentialHelper.ProxyCredentialsNeeded == ProxyCredentialHelper.ProxyNeedCredentials.Yes)
                    {
                        this.payPalBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
                    }
                }

                return this.payPalBinding;
            }
            set { this.payPalBinding = value; }
        }

        private EndpointAddress payPalSignaturEndpointAddress;

        /// <summary>
        /// The URL is read from settings once and cached; a later settings change only takes effect
        /// after the setter resets the field to null.
        /// </summary>
        private EndpointAddress PayPalSignaturEndpointAddress
        {
            get
            {
                if (this.payPalSignaturEndpointAddress == null)
                {
                    this.payPalSignaturEndpointAddress = new EndpointAddress(new Uri(Settings.Default.PayPalApiUrl));
                }

                return this.payPalSignaturEndpointAddress;
            }
            set { this.payPalSignaturEndpointAddress = value; }
        }

        private EndpointAddress payPalCertificateEndpointAddress;

        /// <summary>
        /// Same lazy caching as the signature address, but filled from PayPalCertUrl.
        /// </summary>
        private EndpointAddress PayPalCertificateEndpointAddress
        {
            get
            {
                if (this.payPalCertificateEndpointAddress == null)
                {
                    this.payPalCertificateEndpointAddress = new EndpointAddress(new Uri(Settings.Default.PayPalCertUrl));
                }

                return this.payPalCertificateEndpointAddress;
            }
            set { this.payPalCertificateEndpointAddress = value; }
        }

        /// <summary>
        /// A non-empty Signature selects the signature endpoint. Any other credentials use the
        /// certificate endpoint and attach the account certificate to the client.
        /// </summary>
        private PayPalAPIInterfaceClient CreateClient(LiveCredentialModel liveCredentials)
        {
            PayPalAPIInterfaceClient client;
            // Both branches set the client authentication of the cached shared binding, so a
            // certificate account used before does not leave Certificate set for signature clients.
            if (!string.IsNullOrEmpty(liveCredentials.Signature))
            {
                this.PayPalBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                client = new PayPalAPIInterfaceClient(this.PayPalBinding, this.PayPalSignaturEndpointAddress);
            }
            else
            {
                this.PayPalBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Certificate;

                client = new PayPalAPIInterfaceClient(this.PayPalBinding, this.PayPalCertificateEndpointAddress);
                client.ClientCredentials.ClientCertificate.Certificate = liveCredentials.Certificate;
            }

            return client;
        }

        /// <summary>
        /// Reports the initialisation step, then returns a new, empty LiveCredentialModel for the
        /// caller to fill in.
        /// </summary>
        public override ICredentials CreateCredentials()
        {
            ProgressChangedEvent(Resources.AccountInit);
            return new LiveCredentialModel();
        }

        /// <summary>
        /// Makes one GetBalance call and writes the amount and currency into the event args; the
        /// service's error list is rethrown as an exception.
        /// </summary>
        protected override void RefreshBalanceInternal(object sender, AccountBalanceRefreshRequestEventArgs e)
        {
            var liveCredentials = (LiveCredentialModel)e.Credentials;

            var getBalanceRequest = new GetBalanceReq
                                    {
                                        GetBalanceRequest = new GetBalanceRequestType
                                                            {
                                                                Version = PayPalApiVersion,
                                                            }
                                    };

            GetBalanceResponseType result;

            // Collects request and response pairs and writes them out with WriteFile once the call
            // completes.
            var recorder = new RequestResponseRecorder<GetBalanceReq, GetBalanceResponseType>("Live", "GetBalance");

            using (var client = this.CreateClient(liveCredentials))
            using (new OperationContextScope(client.InnerChannel))
            {
                // The credentials are turned into the SOAP security header that goes into the call
                // by reference.
                var credentials = (CustomSecurityHeaderType)liveCredentials;
                result = client.GetBalance(ref credentials,  getBalanceRequest);
                recorder.Record(getBalanceRequest, result);
                recorder.WriteFile();
            }

            if (result.Errors == null)
            {
                // The balance comes back as text and is parsed with the invariant culture, so
                // "1234.56" becomes 1234.56 whatever the user's locale is.
                e.BalanceResult = Convert.ToDouble(result.Balance.Value, CultureInfo.InvariantCulture);
                e.CurrencyResult = result.Balance.currencyID.ToString();
            }
            else
            {
                throw result.Errors.ToException();
            }
        }

        /// <summary>
        /// Repeats a search from the fixed start date to a moving end date. A too-many-results
        /// error moves the end date back to the oldest returned timestamp, and the loop stops once
        /// a search returns without errors.
        /// </summary>
        protected override void LoadTransactionsServersidePaged(BackgroundWorker backgroundWorker, AccountTransactionRefreshRequestEventArgs e)
        {
            var liveCredentials = (LiveCredentialModel)e.Credentials;

            // Both bounds are converted to UTC before they go into requests and progress
            // arithmetic.
            var from = e.From.ToUniversalTime();
            var to = e.To.ToUniversalTime();

            PayPalAPIInterface client = this.CreateClient(liveCredentials);
            TransactionSearchResponse result = null;

            var span = to - from;
            // The full span in seconds is the denominator for the progress percentage.
            int totalSpanInSeconds = (int)span.TotalSeconds;
            // Stays -1 until the first narrowing, so a search that succeeds at once reports -1 in
            // its progress text.
            int currentSpanInSeconds = -1;
            // The moving upper bound; every iteration searches from the unchanged start up to this
            // value.
            DateTime currentEndDate = to;

            var recorder = new RequestResponseRecorder<TransactionSearchRequest, TransactionSearchResponse>("Live", "TransactionSearch");
            // The outer loop repeats while the last response carried errors; any error other than
            // 11002 has already been thrown inside it.
            do
            {
                var request = this.CreateTransactionSearchRequest(liveCredentials, from, currentEndDate);
                bool timedOut;
                // A timeout of the call is treated as a reason to reconnect and retry the same
                // request, until it succeeds or cancellation is requested; any other exception
                // is thrown.
                do
                {
                    timedOut = false;
                    try
                    {
                        result = client.TransactionSearch(request);
                        recorder.Record(request, result);
                    }
                    catch (TimeoutException)
                    {
                        timedOut = true;
                        this.ProgressChangedEvent(Resources.ServerReconnect);
                    }
                } while (timedOut && !backgroundWorker.CancellationPending);

                // Cancelled while retrying: there is no new response to read.
                if (timedOut)
                {
                    break;
                }

                var searchResult = result.TransactionSearchResponse1;
                if (searchResult.Errors == null)
                {
                    this.ProgressChangedEvent(100, string.Format(Common.Properties.Resources.TransactionsRefreshing, currentSpanInSeconds));

                    if (searchResult.PaymentTransactions != null)
                    {
                        searchResult.PaymentTransactions.ToList().ForEach(transaction => e.Result.Add((LiveTransaction)transaction));
                    }
                }
                else
                {
                    // Only error code 11002 is handled by narrowing the window. Any other error
                    // code throws.
                    bool muchDataError = searchResult.Errors.Any(error => error.ErrorCode == "11002");
                    if (muchDataError)
                    {
                        // Example: for a search covering 00:00 to 24:00 whose returned page
                        // reaches back to 18:00, the new end is 18:00, progress becomes 6h/24h =
                        // 25%, and the next search covers 00:00 to 18:00.
                        currentEndDate = searchResult.PaymentTransactions.Min(transaction => transaction.Timestamp.ToUniversalTime());
                        currentSpanInSeconds = (int)(to - currentEndDate).TotalSeconds;
                        this.ProgressChangedEvent((int)((double)currentSpanInSeconds / (double)totalSpanInSeconds * 100), string.Format(Common.Properties.Resources.TransactionsRefreshing, currentSpanInSeconds));

                        // Only transactions strictly after the new end are kept. Those at the
                        // boundary timestamp fall inside the next search, which includes its end
                        // date.
                        var payment = searchResult.PaymentTransactions.Where(transaction => transaction.Timestamp.ToUniversalTime() > currentEndDate);
                        payment.ToList().ForEach(transaction => e.Result.Add((LiveTransaction)transaction));
                    }
                    else
                    {
                        throw searchResult.Errors.ToException();
                    }
                }
            } while (result.TransactionSearchResponse1.Errors != null && !backgroundWorker.CancellationPending);

            recorder.WriteFile();

            // A cancelled load yields an empty result instead of a partial one.
            if (backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                e.Result.Clear();
            }
        }

        /// <summary>
        /// Splits the range into pageCount slices of equal length and loads each one. If any slice
        /// fails, the attempt is discarded, the slice count is doubled and the whole range is
        /// loaded again until one attempt succeeds.
        /// </summary>
        protected override void LoadTransactionsEquablyPaged(BackgroundWorker backgroundWorker, AccountTransactionRefreshRequestEventArgs e)
        {
            var liveCredentials = (LiveCredentialModel)e.Credentials;

            var from = e.From.ToUniversalTime();
            var to = e.To.ToUniversalTime();

            var client = this.CreateClient(liveCredentials);

            var span = to - from;
            int spanInSeconds = (int)span.TotalSeconds;
            // The starting slice count comes from the base class, which is given the span in
            // seconds.
            int pageCount = DefaultPageCount(spanInSeconds);
            bool success;
            do
            {
                // Each attempt starts over from an empty result, so pages from a failed attempt
                // are not kept.
                e.Result.Clear();

                DateTime iterationFrom = from;
                // Integer division. Example: a span of 100000 s in 3 pages gives pageTime 33333
                // and the slices [0,33333], [33334,66667] and [66668,100000].
                var pageTime = spanInSeconds / pageCount;
                DateTime iterationTo = iterationFrom.AddSeconds(pageTime);
                success = true;
                // Loads all slices except the last one. The loop stops at the first failed page or
                // when cancellation is requested.
                for (int i = 0; i < (pageCount - 1) && success != false; i++)
                {
                    if (backgroundWorker != null && backgroundWorker.CancellationPending)
                    {
                        break;
                    }
                    this.ProgressChangedEvent((int)((double)i / (double)pageCount * 100), string.Format("Transaktionen in werden {0} Segmenten von max. 100 Transaktionen geladen...", pageCount));
                    success &= this.TryReadPage(client, this.CreateTransactionSearchRequest(liveCredentials, iterationFrom, iterationTo), e.Result);
                    // The next slice starts one second after the previous end, so adjacent slices
                    // do not overlap.
                    iterationFrom = iterationTo.AddSeconds(1);
                    iterationTo = iterationFrom.AddSeconds(pageTime);
                }
                if (success)
                {
                    // After a cancellation the success flag is still true, so this break also
                    // leaves the outer retry loop.
                    if (backgroundWorker != null && backgroundWorker.CancellationPending)
                    {
                        break;
                    }
                    if (pageCount > 1)
                    {
                        this.ProgressChangedEvent(100, string.Format("Transaktionen in werden {0} Segmenten von max. 100 Transaktionen geladen...", pageCount));
                    }
                    // The last slice always ends at the exact end date, so it also covers the
                    // seconds lost to integer division.
                    success &= this.TryReadPage(client, this.CreateTransactionSearchRequest(liveCredentials, iterationFrom, to), e.Result);
                }

                if (!success)
                {
                    // Doubling halves each slice, so every slice has fewer transactions and
                    // smaller responses in the next attempt.
                    pageCount *= 2;
                }
                else
                {
                    // On success the slice length in seconds is saved, or -1 when the whole range
                    // loaded as one page.
                    if (pageCount == 1)
                    {
                        Settings.Default.LastSuccessfullPageSize = -1;                        
                    }
                    else
                    {
                        Settings.Default.LastSuccessfullPageSize = pageTime;
                    }
                }
            } while (!success);

            if (backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                e.Result.Clear();
            }
        }

        /// <summary>
        /// Returns true when the page loaded and was appended to destination. It returns false on
        /// error code 11002, on a received-message quota overflow and on a timeout, so the caller
        /// retries with smaller slices. Any other failure is thrown.
        /// </summary>
        private bool TryReadPage(PayPalAPIInterface source, TransactionSearchRequest request, IList<INotifyPropertyChanged> destination)
        {
            try
            {
                var response = source.TransactionSearch(request);
                var result = response.TransactionSearchResponse1;
                if (result.Errors != null)
                {
                    var quotaReachedError = result.Errors.Any(e => e.ErrorCode == "11002");
                    if (quotaReachedError)
                    {
                        return false;
                    }

                    // Every error code other than 11002 is turned into an exception.
                    throw result.Errors.ToException();
                    
                }

                if (result.PaymentTransactions != null)
                {
                    foreach (var item in result.PaymentTransactions)
                    {
                        var transaction = (LiveTransaction) item;
                        destination.Add(transaction);
                    }
                }
            }
            catch (CommunicationException ex)
            {
                // A QuotaExceededException inside a CommunicationException means the response was
                // larger than MaxReceivedMessageSize.
                if (ex.InnerException is QuotaExceededException)
                {
                    return false;
                }
                throw ex.InnerException ?? ex;
            }
            catch (TimeoutException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a transaction search request for the inclusive date window [from, to] with the
        /// credentials as its security header.
        /// </summary>
        private TransactionSearchRequest CreateTransactionSearchRequest(LiveCredentialModel liveCredentials, DateTime from, DateTime to)
        {
            // Because the Specified flags for Status and TransactionClass are false, the XML
            // serializer leaves both fields out, and the search filters by date only.
            return new TransactionSearchRequest((CustomSecurityHeaderType)liveCredentials, new TransactionSearchReq
            {
                TransactionSearchRequest = new TransactionSearchRequestType
                {
                    StartDate = from,
                    EndDate = to,
                    EndDateSpecified = true,
                    Status = PaymentTransactionStatusCodeType.Success,
                    StatusSpecified = false,
                    Version = PayPalApiVersion,
                    TransactionClass = PaymentTransactionClassCodeType.BalanceAffecting,
                    TransactionClassSpecified = false
                }
            });
        }

        /// <summary>
        /// Downloads invoice details on a background worker, fetching only transactions that have
        /// none yet. The account's cancel event is wired to the worker for the duration of the run
        /// and unhooked on completion.
        /// </summary>
        protected override void OnGetTransactionDetailsAsyncInternal(object sender, AccountTransactionDetailsEventArgs accountTransactionDetailsEventArgs)
        {
            var backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            // The handler is kept in a variable so the same delegate instance can be removed from
            // the account event when the worker finishes.
            var cancelEvent = new EventHandler((cancelEventSender, cancelEventEventArgs) => backgroundWorker.CancelAsync());
            var account = sender as AccountModel;
            if (account != null)
            {
                account.GetTransactionDetailsAsyncCancel += cancelEvent;
            }

            var credentials = (LiveCredentialModel)accountTransactionDetailsEventArgs.Credentials;
            backgroundWorker.DoWork += (doWorkSender, doWorkEventArgs) =>
            {
                // Only transactions without invoice information are fetched, so a repeated call
                // does not load them again. A transaction whose lookup returned null is fetched
                // again next time.
                var transactionsToLoad = accountTransactionDetailsEventArgs.Transactions.Where(e => e.InvoiceInformation == null).ToList();
                var countLoadTransactions = transactionsToLoad.Count();

                // The security header is built once and reused for every detail call in this run.
                var securityHeaderType = (CustomSecurityHeaderType)credentials;
                using (var client = this.CreateClient((LiveCredentialModel) accountTransactionDetailsEventArgs.Credentials))
                {
                    var recorder = new RequestResponseRecorder<GetTransactionDetailsReq, GetTransactionDetailsResponseType>("Live", "GetTransactionDetails");

                    for (int index = 0; index < countLoadTransactions; index++)
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            doWorkEventArgs.Cancel = true;
                            break;
                        }
                        var transaction = transactionsToLoad.ElementAt(index);

                        // Example: with 4 transactions, the second one reports 50% and "2 von 4".
                        ProgressChangedEvent((int)(((double)(index + 1) / (double)countLoadTransactions) * 100), String.Format("Details werden abgerufen ({0} von {1})", index + 1, countLoadTransactions));
                        var request = this.CreateTransactionDetailsRequest(transaction);
                        transaction.InvoiceInformation = this.DownloadTransactionDetail(client, securityHeaderType, request, recorder);
                    }

                    recorder.WriteFile();
                }
            };

            // Runs after DoWork ends. It reports an error if there was one, then calls the
            // finished callback whenever the run was not cancelled, including after an error.
            backgroundWorker.RunWorkerCompleted += (completedSender, completedEventArgs) =>
            {
                if (account != null)
                {
                    account.GetTransactionDetailsAsyncCancel -= cancelEvent;
                }
                if (completedEventArgs.Error != null)
                {
                    this.OnProviderError("Fehler beim Abruf von Transaktionsdetails", completedEventArgs.Error);
                    this.ProgressChangedEvent("Fehler beim Abruf von Transaktionsdetails");
                }
                if (!completedEventArgs.Cancelled && account != null)
                {
                    account.OnGetTransactionDetailsAsyncFinished(completedEventArgs, accountTransactionDetailsEventArgs);
                }
                // Clears the progress text once the run has finished.
                this.ProgressChangedEvent(string.Empty);
            };

            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Makes one GetTransactionDetails call and maps payer address, receipt id, shipping,
        /// exchange rate and tax into an InvoiceInformation object.
        /// </summary>
        private IInvoiceInformation DownloadTransactionDetail(PayPalAPIInterfaceClient client, CustomSecurityHeaderType credentials, GetTransactionDetailsReq request, RequestResponseRecorder<GetTransactionDetailsReq, GetTransactionDetailsResponseType> recorder)
        {
            var response = client.GetTransactionDetails(ref credentials, request);
            recorder.Record(request, response);
            if (response.Errors != null)
            {
                // Error code 10004 yields null instead of an exception, so that transaction is
                // left without details; all other errors are thrown.
                var invalidTransactionIdError = response.Errors.Any(e => e.ErrorCode == "10004");
                if (invalidTransactionIdError)
                {
                    return null;
                }
                throw response.Errors.ToException();
            }
            var result = new InvoiceInformation();
            // A response without details still returns an empty InvoiceInformation, so the
            // transaction counts as loaded.
            if (response.PaymentTransactionDetails == null)
            {
                return result;
            }
            
            if (response.PaymentTransactionDetails.PayerInfo != null)
            {
                PayerInfoType payerInfo = response.PaymentTransactionDetails.PayerInfo;
                if (payerInfo.Address != null)
                {
                    AddressType addressType = response.PaymentTransactionDetails.PayerInfo.Address;
                    result.Name = addressType.Name;
                    result.Street = addressType.Street1;
                    result.AdditionalStreetInfo = addressType.Street2;
                    result.PostalCode = addressType.PostalCode;
                    result.CityName = addressType.CityName;
                    result.CountryName = addressType.CountryName;
                }
            }

            if (response.PaymentTransactionDetails.PaymentItemInfo != null)
            {
                PaymentItemInfoType paymentItemInfo = response.PaymentTransactionDetails.PaymentItemInfo;
                // UseReceiptId selects the source of ReceiptID: when it is false, the item's
                // InvoiceID is used here; when it is true, PaymentInfo.ReceiptID is used below.
                if (!this.UseReceiptId)
                {
                    this.FillReceiptId(result, paymentItemInfo);

                }                
            }

            if (response.PaymentTransactionDetails.PaymentInfo != null)
            {
                PaymentInfoType paymentInfoType = response.PaymentTransactionDetails.PaymentInfo;
                if (this.UseReceiptId)
                {
                    this.FillReceiptId(result, paymentInfoType);
                }
                result.ShipAmount = paymentInfoType.ShipAmount;
                result.ExchangeRate = paymentInfoType.ExchangeRate;
                if (paymentInfoType.TaxAmount != null)
                {
                    var taxAmount = 0.0;
                    // The tax amount is parsed with the invariant culture and thousands
                    // separators, e.g. "1,234.50" becomes 1234.5. If parsing fails, TaxAmount
                    // stays 0, but the currency is still set.
                    if (Double.TryParse(paymentInfoType.TaxAmount.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out taxAmount))
                    {
                        result.TaxAmount = taxAmount;
                    }
                    result.TaxCurrency = paymentInfoType.TaxAmount.currencyID.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Both overloads write ReceiptID and do nothing when their source is null; this one takes
        /// it from the payment info.
        /// </summary>
        private void FillReceiptId(InvoiceInformation result, PaymentInfoType paymentInfo)
        {
            if (paymentInfo == null)
            {
                return;
            }
            result.ReceiptID = paymentInfo.ReceiptID;
        }

        /// <summary>
        /// This overload takes ReceiptID from the item's InvoiceID field.
        /// </summary>
        private void FillReceiptId(InvoiceInformation result, PaymentItemInfoType paymentItemInfo)
        {
            if (paymentItemInfo == null)
            {
                return;
            }
            result.ReceiptID = paymentItemInfo.InvoiceID;
        }

        /// <summary>
        /// Builds a detail request for a single transaction from its TransactionId.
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
    }
}
