/*
 * Builds PayPal request and response recordings with the provider assembly's non-public
 * RequestResponseRecorder, reached by reflection. Each resulting file is moved to the path in the
 * "<type>TestData" app setting, where the File provider reads it. Factory helpers build balance
 * replies, search pages, detail replies, errors, EUR amounts and transactions with fixed payer
 * fields and version "114.0". RefreshAndWait starts an account's refresh with no synchronization
 * context and waits up to 30 seconds for a given number of finish events. The assembly attribute
 * runs tests one at a time, because recordings, settings and the current directory are shared.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Torderel.Unternehmen.PaymentProvider.PayPal;
using Torderel.Unternehmen.PaymentProvider.PayPal.Live;
using Xunit;

// Recordings, settings and the current folder are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PayPal.Tests
{
    /// <summary>
    /// Writes PayPal traffic as the live provider records it (its RequestResponseRecorder, EnableRecording
    /// on) and puts each file where the app settings point the File provider.
    /// </summary>
    internal static class Recordings
    {
        /// <summary>
        /// Runs before first use, so the relative "Recordings" paths below resolve against the
        /// test's base directory.
        /// </summary>
        static Recordings()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Directory.CreateDirectory("Recordings");
        }

        public static void Write<TRequest, TResponse>(string type, params Tuple<TRequest, TResponse>[] pairs)
        {
            Write(type, false, pairs);
        }

        /// <summary>With writeEach the recorder writes its file after every pair, as one kept over several calls does.</summary>
        public static void Write<TRequest, TResponse>(string type, bool writeEach, params Tuple<TRequest, TResponse>[] pairs)
        {
            // "`2" names the open generic with two type parameters, which is then closed over the
            // request and response types.
            var recorderType = typeof(ProviderModelFactory).Assembly
                .GetType("Torderel.Unternehmen.PaymentProvider.PayPal.Diagnostics.RequestResponseRecorder`2")
                .MakeGenericType(typeof(TRequest), typeof(TResponse));
            // The recorder's constructor and the methods called here are non-public instance
            // members.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // Old files of this type are removed so the Single() below finds only the one just
            // written.
            foreach (var stale in Directory.GetFiles("Recordings", "*_Live_" + type + ".xml"))
            {
                File.Delete(stale);
            }
            // Constructed with "Live" and the call type, which name the file "*_Live_<type>.xml".
            var recorder = Activator.CreateInstance(recorderType, flags, null, new object[] { "Live", type }, null);
            foreach (var pair in pairs)
            {
                recorderType.GetMethod("Record", flags).Invoke(recorder, new object[] { pair.Item1, pair.Item2 });
                if (writeEach)
                {
                    recorderType.GetMethod("WriteFile", flags).Invoke(recorder, null);
                }
            }
            // Always written once more at the end, so the file holds every pair even with
            // writeEach.
            recorderType.GetMethod("WriteFile", flags).Invoke(recorder, null);

            var target = Path(type);
            // File.Move throws if the target exists, so the old target is deleted first.
            File.Delete(target);
            File.Move(Directory.GetFiles("Recordings", "*_Live_" + type + ".xml").Single(), target);
        }

        /// <summary>
        /// With the file gone, the provider finds no recording for this call type.
        /// </summary>
        public static void Delete(string type)
        {
            File.Delete(Path(type));
        }

        /// <summary>
        /// Inside this class, the name Path refers to this method, not System.IO.Path.
        /// </summary>
        private static string Path(string type)
        {
            return ConfigurationManager.AppSettings[type + "TestData"];
        }

        /// <summary>
        /// With no errors, Errors is null rather than an empty array.
        /// </summary>
        public static void Balance(string value, params ErrorType[] errors)
        {
            Write("GetBalance", Tuple.Create(
                new GetBalanceReq { GetBalanceRequest = new GetBalanceRequestType { Version = "114.0" } },
                new GetBalanceResponseType { Balance = Eur(value), Errors = errors.Length == 0 ? null : errors }));
        }

        public static Tuple<TransactionSearchRequest, TransactionSearchResponse> Page(ErrorType error, params PaymentTransactionSearchResultType[] transactions)
        {
            var response = new TransactionSearchResponseType { PaymentTransactions = transactions, Errors = error == null ? null : new[] { error } };
            return Tuple.Create(
                new TransactionSearchRequest(new CustomSecurityHeaderType(), new TransactionSearchReq { TransactionSearchRequest = new TransactionSearchRequestType { Version = "114.0" } }),
                new TransactionSearchResponse(null, response));
        }

        public static Tuple<GetTransactionDetailsReq, GetTransactionDetailsResponseType> Details(string id, PaymentTransactionType details, ErrorType error = null)
        {
            return Tuple.Create(
                new GetTransactionDetailsReq { GetTransactionDetailsRequest = new GetTransactionDetailsRequestType { TransactionID = id, Version = "114.0" } },
                new GetTransactionDetailsResponseType { PaymentTransactionDetails = details, Errors = error == null ? null : new[] { error } });
        }

        public static ErrorType Error(string code)
        {
            // The short and long messages both read "Fehler" plus the code.
            return new ErrorType { ErrorCode = code, ShortMessage = "Fehler " + code, LongMessage = "Fehler " + code };
        }

        public static BasicAmountType Eur(string value)
        {
            // A null value gives a null amount, which is how a transaction without a fee is
            // recorded.
            return value == null ? null : new BasicAmountType { currencyID = CurrencyCodeType.EUR, Value = value };
        }

        /// <summary>
        /// PayerDisplayName is "Kunde " plus the id, and NetAmount equals the gross amount.
        /// </summary>
        public static PaymentTransactionSearchResultType Transaction(string id, DateTime timestamp, string gross, string fee, string type = "Payment")
        {
            return new PaymentTransactionSearchResultType
            {
                TransactionID = id, Timestamp = timestamp, Type = type, Status = "Completed",
                Payer = "kunde@shop.example", PayerDisplayName = "Kunde " + id,
                GrossAmount = Eur(gross), FeeAmount = Eur(fee), NetAmount = Eur(gross)
            };
        }

        /// <summary>Raises the asynchronous refresh and waits for the given number of finished refreshes.</summary>
        public static void RefreshAndWait(AccountModel account, DateTime from, DateTime to, int finishes)
        {
            using (var finished = new CountdownEvent(finishes))
            {
                // The IsSet check keeps extra finish events from calling Signal on a count already
                // at zero, which would throw.
                EventHandler handler = (sender, e) => { if (!finished.IsSet) finished.Signal(); };
                account.TransactionRefreshFinished += handler;
                // Without a synchronization context the workers complete on the thread pool.
                var context = SynchronizationContext.Current;
                // Restored in the finally, even if starting the refresh throws.
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    account.TransactionsRefreshRequestAsync(from, to);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                }
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)), "refresh did not finish");
                // Unsubscribed before the CountdownEvent is disposed, so later refreshes of this
                // account do not signal it.
                account.TransactionRefreshFinished -= handler;
            }
        }
    }
}
