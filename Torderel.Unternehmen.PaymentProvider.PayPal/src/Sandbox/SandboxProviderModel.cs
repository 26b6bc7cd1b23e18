/*
 * Talks to the sandbox SOAP service through one cached WCF binding and two lazily created endpoint
 * addresses, picking the signature or certificate endpoint from the credentials. A balance refresh
 * is a single GetBalance call. Transaction loading has two strategies, and both split the UTC date
 * range. One walks backwards from the end date whenever the server reports a too-large result; the
 * other cuts the range into equal pages and doubles the page count until every page succeeds.
 * Detail loading runs on its own BackgroundWorker and fills invoice data into transactions that
 * still have none.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.ServiceModel;
    using Torderel.Unternehmen.PaymentProvider.Common;
    using Torderel.Unternehmen.PaymentProvider.PayPal.Diagnostics;
    using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;
    using ErrorType = Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox.ErrorType;
    using ICredentials = Torderel.Unternehmen.PaymentProvider.Common.ICredentials;

    /// <summary>
    ///   Repräsentiert den Provider für die Zusammenarbeit mit dem PayPal Sandbox
    /// </summary>
    internal sealed class SandboxProviderModel : ProviderModelBase
    {
        public static IWebProxy Proxy { get; set; }
        
        /// <summary>
        /// Sent as the Version field in every GetBalance, TransactionSearch and
        /// GetTransactionDetails request built here, so changing it changes the API version for all
        /// of them.
        /// </summary>
        private const string PayPalApiVersion = "114.0";
        /// <summary>
        /// Backing fields for the binding and the two endpoint addresses; each is created on first
        /// property read and then reused for the lifetime of this instance, unless replaced through
        /// the property setter.
        /// </summary>
        private BasicHttpBinding payPalBinding;
        private EndpointAddress payPalSignaturEndpointAddress;
        private EndpointAddress payPalCertificateEndpointAddress;

        internal SandboxProviderModel()
        {
        }

        /// <summary>
        ///   Erzeugt dynamisch eine BasicHttpBinding-Instanz für die Verbindung zu PayPal
        /// </summary>
        private BasicHttpBinding PayPalBinding
        {
            get
            {
                // Built only once, so later reads return the same binding, including any change
                // CreateClient makes to its transport security. Open, send and close timeouts use
                // the configured minutes, while receive is fixed at ten minutes. The configured
                // message size caps a reply, and a larger one surfaces as the
                // QuotaExceededException that TryReadPage treats as an oversized page.
                if (this.payPalBinding == null)
                {
                    // This assignment is process-wide: every later HTTP connection in the
                    // application domain, not only this binding, negotiates TLS 1.2 alone.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    
                    // Einstellungen für die Übertragung
                    this.payPalBinding = new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                                   {
                                       OpenTimeout = new TimeSpan(0, Settings.Default.CommunicationTimeOutMinutes, 0),
                                       SendTimeout = new TimeSpan(0, Settings.Default.CommunicationTimeOutMinutes, 0),
                                       ReceiveTimeout = new TimeSpan(0, 10, 0),
                                       CloseTimeout = new TimeSpan(0, Settings.Default.CommunicationTimeOutMinutes, 0),
                                       MaxReceivedMessageSize = Settings.Default.CommunicationMessageSize,
                                       UseDefaultWebProxy = true
                                   };

                    // Parameter für Proxy
                    this.payPalBinding.Security.Transport = new HttpTransportSecurity
                                                      {
                                                          ClientCredentialType = HttpClientCredentialType.None,
                                                          ProxyCredentialType = HttpProxyCredentialType.None,
                                                          Realm = string.Empty
                                                      };

                    // Parameter für den Message-Transport
                    this.payPalBinding.Security.Message = new BasicHttpMessageSecurity
                                                    {
                                                        ClientCredentialType =
                                                            BasicHttpMessageCredentialType.UserName,
                                                        AlgorithmSuite = System.ServiceModel.Security.
                                                            SecurityAlgorithmSuite.Default
                                                    };

                    // Einstellung für Proxy-Server
                    if (ProxyCredentialHelper.ProxyCredentialsNeeded == ProxyCredentialHelper.ProxyNeedCredentials.Yes)
                    {
                        // Basic proxy authentication is switched on only when
                        // ProxyCredentialHelper reports that credentials are needed; otherwise the
                        // None value set above stays.
                        this.payPalBinding.Security.Transport.ProxyCredentialType =
                            HttpProxyCredentialType.Basic;
                    }
                }

                return this.payPalBinding;
            }
            set
            {
                this.payPalBinding = value;
            }
        }

        /// <summary>
        ///   Erzeugt dynamisch eine EndpointAddress-Instanz für die Verbindung zu PayPal
        /// </summary>
        private EndpointAddress PayPalSignaturEndpointAddress
        {
            get
            {
                if (this.payPalSignaturEndpointAddress == null)
                {
                    // Used for credentials that carry an API signature; the URL is read from the
                    // settings only on first access.
                    this.payPalSignaturEndpointAddress = new EndpointAddress(new Uri(Properties.Settings.Default.PayPalApiSandboxUrl)); 
                }

                return this.payPalSignaturEndpointAddress;
            }
            set
            {
                this.payPalSignaturEndpointAddress = value;
            }
        }

        /// <summary>
        ///   Erzeugt dynamisch eine EndpointAddress-Instanz für die Verbindung zu PayPal
        /// </summary>
        private EndpointAddress PayPalCertificateEndpointAddress
        {
            get
            {
                if (this.payPalCertificateEndpointAddress == null)
                {
                    // Used when no signature is present and a client certificate authenticates the
                    // call; like the signature address, it is read from the settings only once.
                    this.payPalCertificateEndpointAddress = new EndpointAddress(new Uri(Properties.Settings.Default.PayPalCertSandboxUrl));
                }

                return this.payPalCertificateEndpointAddress;
            }
            set
            {
                this.payPalCertificateEndpointAddress = value;
            }
        }        
             
        /// <summary>
        ///   Erzeugt Instanz des Webservice Clients
        /// </summary>
        /// <param name="sandboxCredentials"> Sandcox-Zugangsdaten</param>
        /// <returns> Die erzeugt Client Instanz</returns>
        private PayPalAPIInterfaceClient CreateClient(SandboxCredentialModel sandboxCredentials)
        {
            // A non-null, non-empty Signature selects the signature endpoint with the binding as
            // built; otherwise the call is authenticated by the certificate taken from the
            // credentials.
            PayPalAPIInterfaceClient client = null;

            // Erzeuge Instanz zum Aufruf des Servers mit den zugehörigen Verbindungsparametern
            if (!string.IsNullOrEmpty(sandboxCredentials.Signature))
            {
                // The cached binding may still be set to Certificate by an earlier certificate
                // account, so the signature client resets it.
                PayPalBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                client = new PayPalAPIInterfaceClient(PayPalBinding, PayPalSignaturEndpointAddress);
            }
            else
            {
                PayPalBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Certificate;
                client = new PayPalAPIInterfaceClient(PayPalBinding, PayPalCertificateEndpointAddress);
                client.ClientCredentials.ClientCertificate.Certificate = sandboxCredentials.Certificate;
            }

            return client;
        }

        public override ICredentials CreateCredentials()
        {
            // Reports the initialisation step, then returns an empty sandbox model; every method
            // here casts the credentials back to SandboxCredentialModel, so another credential
            // type fails with an InvalidCastException.
            this.ProgressChangedEvent(Resources.AccountInit);
            return new SandboxCredentialModel();
        }

        protected override void RefreshBalanceInternal(object sender, AccountBalanceRefreshRequestEventArgs e)
        {
            // Abruf des Kontostandes
            var credentials = (SandboxCredentialModel)e.Credentials;

            // Erzeugung des Aufrufparameters
            var request = new GetBalanceReq { GetBalanceRequest = new GetBalanceRequestType { Version = PayPalApiVersion } };
            
            var recorder = new RequestResponseRecorder<GetBalanceReq, GetBalanceResponseType>("Sandbox", "GetBalance");

            GetBalanceResponseType response;
            // The OperationContextScope attaches an operation context to the client's channel for
            // the call; client and scope are both disposed when the block ends, even if GetBalance
            // throws.
            using (var client = this.CreateClient(credentials))
            using (new OperationContextScope(client.InnerChannel))
            {
                // The credentials are converted into the SOAP security header and passed by ref,
                // so the service call may replace the header instance.
                var security = (CustomSecurityHeaderType)credentials;

                // Aufruf des Webservices
                response = client.GetBalance(ref security, request);

                recorder.Record(request, response);
                recorder.WriteFile();
            }

            // Errors is null only on a successful reply. The balance string is parsed with the
            // invariant culture, so "1234.56" becomes 1234.56 whatever the user's locale. Any
            // error list is turned into an exception and thrown to the caller.
            if (response.Errors == null)
            {
                e.BalanceResult = Convert.ToDouble(response.Balance.Value, CultureInfo.InvariantCulture);
                e.CurrencyResult = response.Balance.currencyID.ToString();
            }
            else
            {
                throw response.Errors.ToException();
            }
        }

        /// <summary>
        /// Lets the server cap each answer. Every search runs from the fixed start to a moving end
        /// date, and whenever a reply carries error 11002 the end date is moved back to the oldest
        /// timestamp returned, so the next search covers only what is still missing. The loop ends
        /// on the first reply without errors, on any other error, which is thrown, or on
        /// cancellation.
        /// </summary>
        protected override void LoadTransactionsServersidePaged(BackgroundWorker backgroundWorker, AccountTransactionRefreshRequestEventArgs e)
        {
            var sandboxCredentials = (SandboxCredentialModel)e.Credentials;

            DateTime from = e.From;
            // Both bounds are converted to UTC so they compare directly with the UTC timestamps
            // taken from the replies below.
            DateTime startAccountingDate = from.ToUniversalTime();
            DateTime endAccountingDate = e.To.ToUniversalTime();

            var client = this.CreateClient(sandboxCredentials);

            TransactionSearchResponse response = null;

            // The total span in seconds is used only for the progress percentage; seconds stays -1
            // until the first capped reply has been processed.
            var totalSeconds = (int)(endAccountingDate - startAccountingDate).TotalSeconds;
            int seconds = -1;

            DateTime currentEndDate = endAccountingDate;

            var recorder = new RequestResponseRecorder<TransactionSearchRequest, TransactionSearchResponse>("Sandbox", "TransactionSearch");

            TransactionSearchResponseType searchResponse;

            // Solange nachladen, bis alle Daten da sind
            do
            {
                var request = this.CreateTransactionSearchRequest(sandboxCredentials, startAccountingDate, currentEndDate);

                // HACK: Wenn PayPal-Server nicht schnell genug antwortet, versuchen wir es automatisch solange, bis
                // wir es hinkriegen. Kommt leider häufiger bei der Gegenseite vor.
                bool timedOut;
                // timedOut is set to true when the call times out, so the same
                // request is sent again until a call returns or cancellation is pending; a returned
                // reply ends the loop with the flag false. Any other exception is thrown.
                do
                {
                    timedOut = false;
                    try
                    {
                        response = client.TransactionSearch(request);

                        // Every reply is recorded, capped ones included; the recorder is written
                        // out only once, after the outer loop.
                        recorder.Record(request, response);
                    }
                    catch (TimeoutException)
                    {
                        timedOut = true;
                        base.ProgressChangedEvent(Resources.ServerReconnect);
                    }
                }
                while (timedOut && !backgroundWorker.CancellationPending);

                // Abbruch während der Wiederholung: es gibt keine neue Antwort
                if (timedOut)
                {
                    break;
                }

                searchResponse = response.TransactionSearchResponse1;
            
            // A reply without errors is the last page: progress jumps to 100 and all of its
            // transactions are taken.
            if (searchResponse.Errors == null)
                {
                base.ProgressChangedEvent(100, string.Format(Torderel.Unternehmen.PaymentProvider.Common.Properties.Resources.TransactionsRefreshing, seconds));
                
                if (searchResponse.PaymentTransactions != null)
                {
                    searchResponse.PaymentTransactions.ToList().ForEach(x => e.Result.Add((SandboxTransaction)x));
                }
            }
            else if (searchResponse.Errors.Any(error => error.ErrorCode == "11002"))
            {
                    // "exceeding max result window"
                    // don't use Math.Min because if one value is not Utc the result is wrongly adapted
                currentEndDate = searchResponse.PaymentTransactions.Select(x => x.Timestamp.ToUniversalTime()).Min();

                    // seconds is the span already covered, counted back from the end date.
                    // Example: a range of 864000 seconds (ten days) whose capped reply reaches
                    // back two days gives seconds 172800 and a progress of 20 percent.
                    seconds = (int)(endAccountingDate - currentEndDate).TotalSeconds;
                    double perTotalSeconds = (double)seconds / (double)totalSeconds * 100d;
                    base.ProgressChangedEvent((int)perTotalSeconds, string.Format(Torderel.Unternehmen.PaymentProvider.Common.Properties.Resources.TransactionsRefreshing, seconds));

                    // Only transactions strictly newer than the new end date are kept. Those at
                    // exactly that timestamp are left to the next search, which ends at that
                    // timestamp.
                    var results = searchResponse.PaymentTransactions.Where(y => y.Timestamp.ToUniversalTime() > currentEndDate).ToList();
                    results.ForEach(x => e.Result.Add((SandboxTransaction)x));
            }
            else
                {
                    // Es ist ein Fehler aufgetreten
                    throw searchResponse.Errors.ToException();
                }
            }
        while (searchResponse.Errors != null && !backgroundWorker.CancellationPending);

            recorder.WriteFile();

            if (backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                // On cancellation the partly filled result is discarded, so the caller never
                // receives a partial list from a cancelled load.
                e.Result.Clear();
            }
        }

        /// <summary>
        /// Splits the UTC range into pageCount equal pages, starting from DefaultPageCount, and
        /// reads them one by one. If any page is too large (see TryReadPage), the pass's results
        /// are discarded, pageCount is doubled and the whole range is read again, until one full
        /// pass succeeds.
        /// </summary>
        protected override void LoadTransactionsEquablyPaged(BackgroundWorker backgroundWorker, AccountTransactionRefreshRequestEventArgs e)
        {
            var sandboxCredentials = (SandboxCredentialModel)e.Credentials;

            // Abfragedatum
            DateTime from = e.From;
            DateTime startAccountingDate = from.ToUniversalTime();
            DateTime endAccountingDate = e.To.ToUniversalTime();

            // Client erzeugen
            var client = this.CreateClient(sandboxCredentials);

            // Berechnet die Anzahl der Abfragezeitspannen
            var totalSeconds = (int)(endAccountingDate - startAccountingDate).TotalSeconds;
            var pageCount = this.DefaultPageCount(totalSeconds);
            bool success;

            do
            {
                // Each pass starts from an empty result, so transactions read in a failed pass are
                // not added twice.
                e.Result.Clear();

                // The page length uses integer division: the first pageCount - 1 pages each span
                // secondsInterval, and the last page runs to the real end date, absorbing the
                // remainder. Example: 100 seconds in 3 pages gives start..start+33, then
                // start+34..start+67, then start+68 to the end.
                DateTime startInterval = startAccountingDate;

                // Abfragezeitspanne in Sekunden berechnen
                var secondsInterval = totalSeconds / pageCount;

                // Initial die erste Abfragezeitspanne erstellen 
                DateTime endInterval = startInterval.AddSeconds(secondsInterval);

                // Starts true so that the first page is read; a false from TryReadPage stops the
                // for loop before the next page.
                success = true;

                // Zeitspannen abarbeiten
                for (int index = 0; index < pageCount - 1 && success != false; index++)
                {
                    // Abarbeitung des Backgroundworkers?
                    if (backgroundWorker != null && backgroundWorker.CancellationPending)
                    {
                        // Leaves only the for loop; success is still true, so the cancellation
                        // check before the last page then leaves the outer loop as well.
                        break;
                    }

                    // Fortschrittbalken update
                    base.ProgressChangedEvent((int)((double)index / (double)pageCount * 100d), string.Format("Transaktionen in werden {0} Segmenten von max. 100 Transaktionen geladen...", pageCount));

                    // Abarbeitung der Zeitspanne und Akkumulation der Transaktionen
                    success = success && this.TryReadPage(client, this.CreateTransactionSearchRequest(sandboxCredentials, startInterval, endInterval), e.Result);

                    // Anpassung des Startintervalls auf Endintervall + 1 Sekunde und den Endintervalls
                    startInterval = endInterval.AddSeconds(1);
                    // Each page begins one second after the previous page ends, so consecutive
                    // pages do not share their boundary second.
                    endInterval = startInterval.AddSeconds(secondsInterval);
                }

                // The last page is read only if every earlier page succeeded; it ends at
                // endAccountingDate, so with a single page the whole range is one request.
                if (success)
                {
                    // Restübertragung der letzten Sekunden
                    if (backgroundWorker != null && backgroundWorker.CancellationPending)
                    {
                        break;
                    }

                    // Fortschrittbalken update
                    if (pageCount > 1)
                {
                        base.ProgressChangedEvent(100, string.Format("Transaktionen werden in {0} Segmenten von max. 100 Transaktionen geladen...", pageCount));
                    }
                    // Abarbeitung der Zeitspanne
                    success = success && this.TryReadPage(client, this.CreateTransactionSearchRequest(sandboxCredentials, startInterval, endAccountingDate), e.Result);
                    }

                // Doubling halves the page length on every retry: 4 failing pages become 8, then
                // 16, until each page fits the server's result limit and the client's message
                // size.
                if (!success)
                {
                    // Anpassung der Zeitspannen als Ausprobieren
                    pageCount = pageCount * 2;
                }
                else if (pageCount == 1)
                {
                    // Merken, dass bisherige Anfrage wahrscheinlich nicht zu Exception führen wird.
                    Properties.Settings.Default.LastSuccessfullPageSize = -1;
                }
                // Merken der Zeitspannenaufteilung, mit der das Laden erfolgreich war
                else
                {
                    // secondsInterval here is the length, in seconds, of the pages of this
                    // successful pass.
                    Properties.Settings.Default.LastSuccessfullPageSize = secondsInterval;
                }
            }
            while (!success);

            if (backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                e.Result.Clear();
            }
        }

        /// <summary>
        ///    ruft die Daten einer Seite ab und prüft auf Erfolg).
        /// </summary>
        /// <param name="source"> Der Webservice-Client, welcher zum Aufrufen der Webservice genutzt werden soll.</param>
        /// <param name="request"> Die Aufrufparameter.</param>
        /// <param name="destination"> Die Lisste, in welcher die geladenen Transaktions gesammelt werden.</param>
        /// <returns> Ob die Zeitspanne ohne Serverexception abgearbeitet werden konnte</returns>
        private bool TryReadPage(
            PayPalAPIInterface source,
            TransactionSearchRequest request,
            IList<INotifyPropertyChanged> destination)
        {
            // Returns false for the three signs of a page that is too large: error 11002 in the
            // reply, a CommunicationException wrapping a QuotaExceededException because the reply
            // exceeds the binding's MaxReceivedMessageSize, and a TimeoutException. Any other
            // reply error is thrown, and so is the inner exception of any other communication
            // failure, or the failure itself when it has none. Transactions are added only from a reply without errors, so a false result
            // never leaves part of that page in destination.
            try
            {
                var response = source.TransactionSearch(request);

                TransactionSearchResponseType searchResponse = response.TransactionSearchResponse1;

                if (searchResponse.Errors != null)
                {
                    if (searchResponse.Errors.Any(e => e.ErrorCode == "11002"))
                    {
                        // Wir haben "exceeding max result window" zurückerhalten. Das Segment ist zu groß
                        return false;
                    }
                    else
                    {
                        throw searchResponse.Errors.ToException();
                    }
                }

                if (searchResponse.PaymentTransactions != null)
                {
                    // Each search result goes through SandboxTransaction's implicit conversion,
                    // which also decides whether the transaction is to be uploaded.
                    foreach (PaymentTransactionSearchResultType item in
                        searchResponse.PaymentTransactions)
                    {
                        var transaction = (SandboxTransaction)item;
                        destination.Add(transaction);
                    }
            }
            }
            catch (CommunicationException ce)
            {
                if (ce.InnerException is QuotaExceededException)
                {
                    // Die Antwort ist zu groß, das Segment enthält zu viele Transaktionen
                    return false;
                }

                // Wir haben einen anderen Fehler erhalten
                throw ce.InnerException ?? ce;
            }
            catch (TimeoutException)
            {
                // Das ist gleich ein eigener Fehler, den wir als Flag für zu lang zurückgeben.
                return false;
            }

            // Alle anderen Aufrufe können nicht Schuld sein, und gehen deshalb nach oben
            return true;
        }

        /// <summary>
        ///  Erzeugt die Details der aufzurufenden PayPal-Webservicefunktion
        /// </summary>
        /// <param name="sandboxCredentials"> Die Sandboxspezifischen Zugangsdaten</param>
        /// <param name="from"> Das Von-Datum, ab wann die Transaktionen abgefragt werden sollen</param>
        /// <param name="to"> Das Bis-Datum, bis wann die Transaktionen abgefragt werden</param>
        /// <returns> Die Details der Abfrageparameter und Belege für den Webservice</returns>
        private TransactionSearchRequest CreateTransactionSearchRequest(SandboxCredentialModel sandboxCredentials, DateTime from, DateTime to)
        {
            // With XmlSerializer, a false Specified flag leaves its element out of the request, so
            // Status and TransactionClass are not sent and the server does not filter by them;
            // EndDateSpecified is true, so the end date is sent.
            return new TransactionSearchRequest(
                // Die Sicherheitsparameter für Übertragung des Passworts als Klartext geschützt durch HTTPS
                (CustomSecurityHeaderType)sandboxCredentials,
                new TransactionSearchReq
                {
                    // Initialisierung des Aufrufparameters der Methode TransactionSearch
                    TransactionSearchRequest =
                                           new TransactionSearchRequestType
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

        protected override void OnGetTransactionDetailsAsyncInternal(object sender, AccountTransactionDetailsEventArgs accountTransactionDetailsEventArgs)
        {
            // A new worker is created for each call; its cancellation is driven by the account's
            // GetTransactionDetailsAsyncCancel event, which is unhooked again when the worker
            // completes.
            var backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            EventHandler cancelEvent = (cancelEventSender, cancelEventEventArgs) =>
            {
                backgroundWorker.CancelAsync();
            };

            var account = sender as AccountModel;
            if (account != null)
            {
                account.GetTransactionDetailsAsyncCancel += cancelEvent;
            }

            var credentials = (SandboxCredentialModel)accountTransactionDetailsEventArgs.Credentials;

            backgroundWorker.DoWork += (doWorkSender, doWorkEventArgs) =>
            {
                // Only transactions without invoice information are fetched. ToList takes a
                // snapshot, so filling InvoiceInformation during the loop does not shrink the list
                // being walked.
                IEnumerable<TransactionBase> transactions =
                    accountTransactionDetailsEventArgs.Transactions.Where(e => e.InvoiceInformation == null).ToList();

                int count = transactions.Count();

                // The credentials are converted to the security header once and reused for every
                // detail request of this run.
                var security = (CustomSecurityHeaderType)credentials;

                using (var client = this.CreateClient((SandboxCredentialModel)accountTransactionDetailsEventArgs.Credentials))
                {
                    var recorder = new RequestResponseRecorder<GetTransactionDetailsReq, GetTransactionDetailsResponseType>("Sandbox", "GetTransactionDetails");
                    
                    int counter = 0;
                    // counter is raised before the progress report, so the first request shows 1
                    // of N. Example: with 4 transactions, progress goes 25, 50, 75, 100.
                    while (counter < count)
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            // Setting Cancel makes RunWorkerCompleted see Cancelled, so the
                            // account is not told that the download finished; details already set
                            // on earlier transactions stay set.
                            doWorkEventArgs.Cancel = true;
                            break;
                        }

                        TransactionBase transaction = transactions.ElementAt(counter);

                        counter++;

                        this.ProgressChangedEvent((int)((double)counter / (double)count * 100d), string.Format("Details werden abgerufen ({0} von {1})", counter, count));

                        var request = this.CreateTransactionDetailsRequest(transaction);

                        // The result is written straight onto the shared transaction object; a
                        // null result leaves the transaction eligible for a later run.
                        transaction.InvoiceInformation = DownloadTransactionDetail(client, security, request, recorder);
                    }

                    recorder.WriteFile();
                }
            };

            backgroundWorker.RunWorkerCompleted += (completedSender, completedEventArgs) =>
            {
                if (account != null)
                {
                    account.GetTransactionDetailsAsyncCancel -= cancelEvent;
                }

                // An exception thrown in DoWork does not set Cancelled, so the account is still
                // notified and receives the error in completedEventArgs.
                if (!completedEventArgs.Cancelled && account != null)
                {
                    account.OnGetTransactionDetailsAsyncFinished(completedEventArgs, accountTransactionDetailsEventArgs);
                }

                // An empty message clears the progress text in every case.
                this.ProgressChangedEvent(string.Empty);
            };

            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Fetches one transaction's details and maps them to InvoiceInformation. Error 10004
        /// yields null, and any other error is thrown. A reply without PaymentTransactionDetails
        /// yields an empty, non-null InvoiceInformation, which the detail loader will not request
        /// again.
        /// </summary>
        private IInvoiceInformation DownloadTransactionDetail(
            PayPalAPIInterfaceClient client, 
            CustomSecurityHeaderType credentials,
            GetTransactionDetailsReq request, RequestResponseRecorder<GetTransactionDetailsReq, GetTransactionDetailsResponseType> recorder)
        {
            GetTransactionDetailsResponseType response =
                client.GetTransactionDetails(ref credentials, request);
            // Recorded before the error check, so failing replies are captured as well.
            recorder.Record(request, response);

            if (response.Errors != null)
            {
                if (response.Errors.Any(e => e.ErrorCode == "10004"))
                {
                    // 10004	The transaction ID does not match a known transaction.
                    return null;
                }

                throw response.Errors.ToException();
            }

            var result = new InvoiceInformation();
            if (response.PaymentTransactionDetails == null)
            {
                return result;
            }

            if (response.PaymentTransactionDetails.PayerInfo != null)
            {
                PayerInfoType payerInfo = response.PaymentTransactionDetails.PayerInfo;
                if (payerInfo.Address != null)
                {
                    AddressType address = response.PaymentTransactionDetails.PayerInfo.Address;
                    result.Name = address.Name;
                    result.Street = address.Street1;
                    result.AdditionalStreetInfo = address.Street2;
                    result.PostalCode = address.PostalCode;
                    result.CityName = address.CityName;
                    result.CountryName = address.CountryName;
                }
            }

            if (response.PaymentTransactionDetails.PaymentItemInfo != null)
            {
                PaymentItemInfoType paymentItemInfo = response.PaymentTransactionDetails.PaymentItemInfo;
                // UseReceiptId selects the source of ReceiptID: when false it is the invoice ID
                // from PaymentItemInfo, when true the receipt ID from PaymentInfo below; if the
                // chosen block is missing, ReceiptID stays unset.
                if (this.UseReceiptId == false)
                {
                    FillReceiptId(result, paymentItemInfo);
                }
            }

            if (response.PaymentTransactionDetails.PaymentInfo != null)
        {
                PaymentInfoType paymentInfo = response.PaymentTransactionDetails.PaymentInfo;
                if (this.UseReceiptId == true)
                {
                    FillReceiptId(result, paymentInfo);
                }

                result.ShipAmount = paymentInfo.ShipAmount;
                result.ExchangeRate = paymentInfo.ExchangeRate;

                if (paymentInfo.TaxAmount != null)
                {
                    double value = 0d;

                    // Parsed with the invariant culture and with thousands separators allowed, so
                    // "1,234.50" gives 1234.5; if parsing fails, TaxAmount is left unset while
                    // TaxCurrency is still filled.
                    if (double.TryParse(paymentInfo.TaxAmount.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
                    {
                        result.TaxAmount = value;
                    }

                    result.TaxCurrency = paymentInfo.TaxAmount.currencyID.ToString();
                }
            }

            return result;
        }

        private void FillReceiptId(InvoiceInformation result, PaymentInfoType paymentInfo)
        {
            // Both overloads leave result unchanged when their source is null.
            if (paymentInfo == null)
            {
                return;
            }

            result.ReceiptID = paymentInfo.ReceiptID;
        }

        private void FillReceiptId(InvoiceInformation result, PaymentItemInfoType paymentItemInfo)
        {
            if (paymentItemInfo == null)
            {
                return;
            }

            result.ReceiptID = paymentItemInfo.InvoiceID;
        }

        private GetTransactionDetailsReq CreateTransactionDetailsRequest(TransactionBase transaction)
        {
            return new GetTransactionDetailsReq
            {
                GetTransactionDetailsRequest =
                    new GetTransactionDetailsRequestType
                    {
                        TransactionID = transaction.TransactionId,
                        Version = PayPalApiVersion
                    }
            };
        }
    }
}
