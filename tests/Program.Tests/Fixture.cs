/*
 * Shared helpers for the program tests. StandIn starts a local BediServer once per process on the
 * port of BediWSUrl, seeds its data file and points RDSUpload.ini at its upload servlet. Ledger
 * resets the settings and builds cash ledger models and PayPal search results. Recording writes a
 * TransactionSearch recording through the provider's non-public recorder and drives an account
 * refresh to its end. All of them change process-wide state such as settings, the current
 * directory and files, which is why parallel execution is turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Torderel.Unternehmen.PaymentProvider;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal;
using Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox;
using TORDEREL.BEDI;
using Settings = Torderel.Unternehmen.PaymentProvider.Properties.Settings;
using Xunit;

// Settings, recordings, RDSUpload.ini and the stand-in are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// The BEDI stand-in (stubs/BediServer) on the port of BediWSUrl, with the web service's data, and
    /// RDSUpload.ini beside the upload component pointing at it.
    /// </summary>
    internal static class StandIn
    {
        /// <summary>
        /// The static initializer runs Start on first access, so a test touches Server to make sure
        /// the server runs before it relies on it.
        /// </summary>
        public static readonly BediServer.Server Server = Start();

        private static BediServer.Server Start()
        {
            // Data from an earlier run is removed, so assertions such as a single stored zip see
            // only this run's uploads.
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BediServer-data");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            var server = new BediServer.Server(new Uri(ConfigurationManager.AppSettings["BediWSUrl"]).Port, folder);
            // Seed rows the server serves as web-service data: client entries and rights rows for
            // each consultant and client pair.
            File.WriteAllLines(Path.Combine(server.Folder, "IbwWSService.txt"), new[]
            {
                "mandant;1001;1;Kasse", "mandant;1001;2;Zwei", "mandant;2002;7;Sieben",
                "recht;1001;1;1;1", "recht;1001;1;2;1", "recht;1001;1;3;1",
                "recht;1001;2;1;1", "recht;1001;2;2;0", "recht;2002;7;1;0", "recht;2002;7;2;1", "recht;2002;7;3;1",
            });
            // Written before the server starts so the upload component finds its target URL beside
            // its own configuration.
            File.WriteAllText(Path.Combine(MyComponent.Instance.ConfigPath, "RDSUpload.ini"), "[BEDI]\r\nURL=" + server.BaseUrl + "ibw/servlet/Upload\r\n");
            server.Start();
            return server;
        }
    }

    /// <summary>
    /// Settings and model helpers; every call writes the shared Settings.Default.
    /// </summary>
    internal static class Ledger
    {
        /// <summary>
        /// A model as the program builds it: consultant and client are 0 while it is built (their setters
        /// start the rights check, which Mono refuses), then set in the settings; Caption completes the target.
        /// </summary>
        public static CashLedgerModel Model(int consultant = 1001, int client = 1, string caption = "Kasse PayPal")
        {
            Prepare();
            return Target(new CashLedgerModel(), consultant, client, caption);
        }

        public static void Prepare()
        {
            var s = Settings.Default;
            // Clears the target and cost centres and fixes the gross and fee accounts, 1360 and
            // 4970, that the ledger assertions expect on items.
            s.Consutant = s.Client = s.CashLedgerNumber = 0;
            s.CashLedgerName = string.Empty;
            s.GrossAccount = 1360;
            s.FeeAccount = 4970;
            s.Cost1 = s.Cost2 = string.Empty;
        }

        /// <summary>
        /// The settings are written first and Caption last, so the caption completes a target whose
        /// numbers are already in place.
        /// </summary>
        public static CashLedgerModel Target(CashLedgerModel model, int consultant, int client, string caption)
        {
            Settings.Default.Consutant = consultant;
            Settings.Default.Client = client;
            model.Caption = caption;
            return model;
        }

        /// <summary>
        /// A null gross or fee yields no amount object, which is how tests make a transaction
        /// without a fee. Net equals gross. The currency is parsed by name, so an unknown code
        /// throws.
        /// </summary>
        public static PaymentTransactionSearchResultType Tx(string id, DateTime time, string gross, string fee, string currency = "EUR")
        {
            Func<string, BasicAmountType> amount = v => v == null ? null : new BasicAmountType { currencyID = (CurrencyCodeType)Enum.Parse(typeof(CurrencyCodeType), currency), Value = v };
            return new PaymentTransactionSearchResultType
            {
                TransactionID = id, Timestamp = time, Type = "Payment", Status = "Completed",
                Payer = "kunde@shop.example", PayerDisplayName = "Kunde " + id,
                GrossAmount = amount(gross), FeeAmount = amount(fee), NetAmount = amount(gross)
            };
        }
    }

    /// <summary>Writes a TransactionSearch recording as the provider's recorder does, where TransactionSearchTestData points.</summary>
    internal static class Recording
    {
        /// <summary>
        /// Records one request and response pair with the given transactions and moves the written
        /// file to where TransactionSearchTestData points.
        /// </summary>
        public static void TransactionSearch(params PaymentTransactionSearchResultType[] transactions)
        {
            // The recorder writes to the relative Recordings folder, so the current directory is
            // pinned to the assembly folder first.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Directory.CreateDirectory("Recordings");
            var recorderType = typeof(ProviderModelFactory).Assembly
                .GetType("Torderel.Unternehmen.PaymentProvider.PayPal.Diagnostics.RequestResponseRecorder`2")
                .MakeGenericType(typeof(TransactionSearchRequest), typeof(TransactionSearchResponse));
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The recorder is built with mode Live and operation TransactionSearch; the file
            // pattern below depends on both.
            var recorder = Activator.CreateInstance(recorderType, flags, null, new object[] { "Live", "TransactionSearch" }, null);
            var request = new TransactionSearchRequest(new CustomSecurityHeaderType(), new TransactionSearchReq { TransactionSearchRequest = new TransactionSearchRequestType { Version = "114.0" } });
            var response = new TransactionSearchResponse(null, new TransactionSearchResponseType { PaymentTransactions = transactions });
            recorderType.GetMethod("Record", flags).Invoke(recorder, new object[] { request, response });
            // Record must come before WriteFile, which writes what was recorded.
            recorderType.GetMethod("WriteFile", flags).Invoke(recorder, null);

            var target = ConfigurationManager.AppSettings["TransactionSearchTestData"];
            // File.Move fails when the target exists, so the previous recording is deleted first.
            // The move also empties Recordings, so the next call's Single finds exactly one file
            // again.
            File.Delete(target);
            File.Move(Directory.GetFiles("Recordings", "*_Live_TransactionSearch.xml").Single(), target);
        }

        /// <summary>Starts the account's asynchronous refresh and waits until it has finished.</summary>
        public static void RefreshAndWait(IAccount account, DateTime from, DateTime to)
        {
            using (var finished = new ManualResetEventSlim())
            {
                // Set from whatever thread finishes the refresh; the test thread blocks on the
                // event below.
                EventHandler handler = (sender, e) => finished.Set();
                account.TransactionRefreshFinished += handler;
                // Without a synchronization context the workers complete on the thread pool.
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    ((AccountBase)account).TransactionsRefreshRequestAsync(from, to);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                }
                // A refresh that never finishes fails the test after 30 seconds instead of hanging
                // the run.
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)), "refresh did not finish");
                account.TransactionRefreshFinished -= handler;
            }
        }
    }
}
