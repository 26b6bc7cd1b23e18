/*
 * Tests the PayPal provider that ProviderModelFactory creates, replaying responses that Recordings
 * writes as recorder files instead of calling the service. Open records a balance before opening,
 * so each test starts from a known account. RefreshAndWait starts the asynchronous transaction
 * refresh and blocks until the expected number of finish events. SettingScope changes
 * Settings.Default entries that shape booking texts, cost categories and detail loading, and
 * restores them on Dispose. The assertions cover the balance, paging across an 11002 page, the
 * ledger items from ConvertTransactions, invoice details, and service errors reported through
 * ProviderErrorOccured.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal;
using Torderel.Unternehmen.PaymentProvider.PayPal.Live;
using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;
using Xunit;
using CommonResources = Torderel.Unternehmen.PaymentProvider.Common.Properties.Resources;

namespace PayPal.Tests
{
    /// <summary>Sets PayPal settings for one test and restores them afterwards.</summary>
    internal sealed class SettingScope : IDisposable
    {
        /// <summary>
        /// Setting values from before this scope, keyed by setting name.
        /// </summary>
        private readonly Dictionary<string, object> old = new Dictionary<string, object>();

        /// <summary>
        /// Takes alternating name and value arguments, for example ("PayPalLoadDetails", false).
        /// </summary>
        public SettingScope(params object[] nameValues)
        {
            for (var i = 0; i < nameValues.Length; i += 2)
            {
                var name = (string)nameValues[i];
                old[name] = Settings.Default[name];
                Settings.Default[name] = nameValues[i + 1];
            }
        }

        public void Dispose()
        {
            // Writes only the in-memory values back; Save is never called here.
            foreach (var entry in old)
            {
                Settings.Default[entry.Key] = entry.Value;
            }
        }
    }

    /// <summary>Opening an account, loading transactions and details, and their ledger items, through ProviderModelFactory with PayPalProvider=File.</summary>
    public class ProviderTests
    {
        /// <summary>
        /// The range covers January and February 2024; To is the last second of February 29.
        /// </summary>
        private static readonly DateTime From = new DateTime(2024, 1, 1);
        private static readonly DateTime To = new DateTime(2024, 2, 29, 23, 59, 59);

        /// <summary>
        /// Overwrites any earlier GetBalance recording with a balance of 1234.56.
        /// </summary>
        private static AccountModel Open(ProviderBase provider)
        {
            Recordings.Balance("1234.56");
            return (AccountModel)provider.OpenAccount(provider.CreateCredentials());
        }

        [Fact]
        public void OpenAccount_ReadsRecordedBalance_OrSentinelWithoutRecording()
        {
            var provider = ProviderModelFactory.CreateInstance();

            var account = Open(provider);

            Assert.Equal(1234.56, account.Balance);
            Assert.Equal("EUR", account.Currency);

            Recordings.Delete("GetBalance");
            account = (AccountModel)provider.OpenAccount(provider.CreateCredentials());
            // With no GetBalance recording the account opens with Balance -1 and Currency "XXX".
            Assert.Equal(-1, account.Balance);
            Assert.Equal("XXX", account.Currency);
        }

        [Fact]
        public void OpenAccount_RecordedServiceError_IsReportedAndOpensNoAccount()
        {
            var provider = ProviderModelFactory.CreateInstance();
            PaymentProviderErrorEventArgs error = null;
            provider.ProviderErrorOccured += (sender, e) => error = e;
            Recordings.Balance("0", Recordings.Error("10002"));

            // A recorded error makes OpenAccount return null and raise ProviderErrorOccured with a
            // PaymentProviderServiceException carrying the code.
            Assert.Null(provider.OpenAccount(provider.CreateCredentials()));
            Assert.Equal("10002", ((PaymentProviderServiceException)error.Exception).FirstError().ErrorCode);
        }

        /// <summary>
        /// Two months of transactions in two pages: the first ends in 11002 and keeps only what is newer than
        /// its oldest transaction, which the second page brings again.
        /// </summary>
        [Fact]
        public void RefreshAsync_TwoMonthRecording_GivesLedgerEntriesWithTextsOfTheSettings()
        {
            var boundary = new DateTime(2024, 1, 25, 12, 0, 0, DateTimeKind.Utc);
            // Page one holds T4, T3 and T2 and ends in error 11002; page two repeats T2 at the
            // boundary, then A1 and T1.
            Recordings.Write("TransactionSearch",
                Recordings.Page(Recordings.Error("11002"),
                    Recordings.Transaction("T4-000000000000A", new DateTime(2024, 2, 20, 9, 30, 0, DateTimeKind.Utc), "50.00", "-1.75"),
                    Recordings.Transaction("T3-000000000000B", new DateTime(2024, 2, 3, 16, 0, 0, DateTimeKind.Utc), "20.00", "-0.90"),
                    Recordings.Transaction("T2-000000000000C", boundary, "30.00", "-1.20")),
                Recordings.Page(null,
                    Recordings.Transaction("T2-000000000000C", boundary, "30.00", "-1.20"),
                    Recordings.Transaction("A1-000000000000D", new DateTime(2024, 1, 10, 8, 0, 0, DateTimeKind.Utc), "99.00", null, "Authorization"),
                    Recordings.Transaction("T1-000000000000E", new DateTime(2024, 1, 5, 10, 0, 0, DateTimeKind.Utc), "10.00", null)));
            var provider = ProviderModelFactory.CreateInstance();
            var account = Open(provider);
            var messages = new List<string>();
            // Each progress report carries its message text as UserState.
            provider.ProgressChanged += (sender, e) => messages.Add((string)e.UserState);

            // Each strategy is "format,field": "PayPal {0},Name" with PayerDisplayName "Kunde
            // T4-000000000000A" gives "PayPal Kunde T4-000000000000A", and "K{0},Type" with type
            // Payment gives "KPayment".
            using (new SettingScope("PayPalLoadDetails", false, "BookingTextStrategy", "PayPal {0},Name", "FeeBookingTextStrategy", "Gebühr {0},TransactionId",
                "Cost2Strategy", "K{0},Type", "FeeCost2Strategy", "G{0},Type"))
            {
                Recordings.RefreshAndWait(account, From, To, 1);

                // T2 appears once even though both pages bring it, and the order is newest first.
                Assert.Equal(new[] { "T4", "T3", "T2", "A1", "T1" }, account.Transactions.Cast<TransactionBase>().Select(t => t.TransactionId.Substring(0, 2)));
                // The progress message holds the whole seconds from the boundary to To, both in
                // UTC.
                Assert.Contains(string.Format(CommonResources.TransactionsRefreshing, (int)(To.ToUniversalTime() - boundary.ToUniversalTime()).TotalSeconds), messages);

                var ledger = account.ConvertTransactions().ToList();

                // The authorization is not uploaded, T1 has no fee.
                Assert.Equal(new[] { "Gross 50", "Fee -1.75", "Gross 20", "Fee -0.9", "Gross 30", "Fee -1.2", "Gross 10" },
                    ledger.Select(e => e.Type + " " + e.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                Assert.Equal(new[] { "2024-01", "2024-02" }, ledger.Select(e => e.Date.ToString("yyyy-MM")).Distinct().OrderBy(m => m));
                Assert.All(ledger, e => Assert.Equal("EUR", e.CurrencyCode));
                var gross = ledger[0];
                var fee = ledger[1];
                Assert.Equal("PayPal Kunde T4-000000000000A", gross.BookingText);
                Assert.Equal("Gebühr T4-000000000000A", fee.BookingText);
                // Without details the invoice id is the transaction id cut to 12 characters:
                // "T4-000000000000A" gives "T4-000000000".
                Assert.Equal("T4-000000000", gross.InvoiceId);
                Assert.Equal("KPayment", gross.CostCategoryId2);
                Assert.Equal("GPayment", fee.CostCategoryId2);
                // The fee's information fills InfoTemplate with "Geb.", the display name, the
                // payer, the status, the local timestamp and the id.
                Assert.Equal(string.Format(Settings.Default.InfoTemplate, "Geb.", "Kunde T4-000000000000A", "kunde@shop.example", "Completed", new DateTime(2024, 2, 20, 9, 30, 0, DateTimeKind.Utc).ToLocalTime(), "T4-000000000000A"), fee.Information);
            }
        }

        /// <summary>Timestamps recorded in local time (Berlin) meet the 11002 boundary, which is in UTC.</summary>
        [Fact]
        public void RefreshAsync_LocalTimestamps_KeepsBoundaryTransactionOnce()
        {
            var zone = Environment.GetEnvironmentVariable("TZ");
            // ClearCachedData drops the cached local zone, so the new TZ can take effect.
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 13:00 Berlin time in January is 12:00 UTC, the instant the page boundary is
                // compared against.
                var boundary = new DateTime(2024, 1, 25, 13, 0, 0, DateTimeKind.Local);
                Recordings.Write("TransactionSearch",
                    Recordings.Page(Recordings.Error("11002"),
                        Recordings.Transaction("T3", new DateTime(2024, 2, 3, 17, 0, 0, DateTimeKind.Local), "20.00", null),
                        Recordings.Transaction("T2", boundary, "30.00", null)),
                    Recordings.Page(null,
                        Recordings.Transaction("T2", boundary, "30.00", null),
                        Recordings.Transaction("T1", new DateTime(2024, 1, 5, 11, 0, 0, DateTimeKind.Local), "10.00", null)));
                var account = Open(ProviderModelFactory.CreateInstance());

                Recordings.RefreshAndWait(account, From, To, 1);

                // The boundary transaction is kept once even across the local and UTC clocks.
                Assert.Equal(new[] { "T3", "T2", "T1" }, account.Transactions.Cast<TransactionBase>().Select(t => t.TransactionId));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        /// <summary>A recorder that writes its file after each page keeps one document with all pages.</summary>
        [Fact]
        public void RefreshAsync_RecordingWrittenAfterEachPage_ReplaysAllPages()
        {
            // true makes the recorder write its file after each page as well as at the end.
            Recordings.Write("TransactionSearch", true,
                Recordings.Page(null, Recordings.Transaction("T2", new DateTime(2024, 1, 6, 10, 0, 0, DateTimeKind.Utc), "12.00", null)),
                Recordings.Page(null, Recordings.Transaction("T1", new DateTime(2024, 1, 5, 10, 0, 0, DateTimeKind.Utc), "10.00", null)));
            var account = Open(ProviderModelFactory.CreateInstance());

            Recordings.RefreshAndWait(account, From, To, 1);

            Assert.Equal(new[] { "T2", "T1" }, account.Transactions.Cast<TransactionBase>().Select(t => t.TransactionId));
        }

        [Fact]
        public void RefreshAsync_WithLoadDetails_FillsInvoiceInformation_10004LeavesNone()
        {
            Recordings.Write("TransactionSearch", Recordings.Page(null,
                Recordings.Transaction("T1", new DateTime(2024, 1, 5, 10, 0, 0, DateTimeKind.Utc), "10.00", "-0.50"),
                Recordings.Transaction("T2", new DateTime(2024, 1, 6, 10, 0, 0, DateTimeKind.Utc), "12.00", null)));
            var details = new PaymentTransactionType
            {
                PayerInfo = new PayerInfoType { Address = new AddressType { Name = "Muster GmbH", Street1 = "Hauptstr. 1", PostalCode = "1010", CityName = "Wien", CountryName = "Austria" } },
                PaymentItemInfo = new PaymentItemInfoType { InvoiceID = "RE-2024/0001-XYZ" },
                PaymentInfo = new PaymentInfoType { TaxAmount = Recordings.Eur("1.90") }
            };
            // T1's details come back complete; T2's call returns error 10004.
            Recordings.Write("GetTransactionDetails", Recordings.Details("T1", details), Recordings.Details("T2", null, Recordings.Error("10004")));
            var account = Open(ProviderModelFactory.CreateInstance());

            // The German UI's culture, also on the worker that loads the details.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (new SettingScope("PayPalLoadDetails", true))
                {
                    // Two finished events are awaited while detail loading is on.
                    Recordings.RefreshAndWait(account, From, To, 2);
                }
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }

            var transactions = account.Transactions.Cast<TransactionBase>().ToList();
            Assert.Equal("RE-2024/0001-XYZ", transactions[0].InvoiceInformation.ReceiptID);
            // TaxAmount is read by reflection; "1.90" gives 1.9 even though the worker culture is
            // de-DE.
            Assert.Equal(1.9, transactions[0].InvoiceInformation.GetType().GetProperty("TaxAmount").GetValue(transactions[0].InvoiceInformation));
            Assert.Null(transactions[1].InvoiceInformation);
            Assert.False(account.Busy);
            var gross = account.ConvertTransactions().First();
            // The receipt id "RE-2024/0001-XYZ" is cut to 12 characters for the invoice id.
            Assert.Equal("RE-2024/0001", gross.InvoiceId);
            Assert.Equal("Muster GmbH, Hauptstr. 1, (Austria) 1010 Wien | Brt.Completed'RE-2024/0001-XYZ' um "
                + new DateTime(2024, 1, 5, 10, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("HH:mm:ss"), gross.Information);
        }

        [Fact]
        public void RefreshAsync_RecordedSearchError_IsReportedAndKeepsTransactions()
        {
            var provider = ProviderModelFactory.CreateInstance();
            var account = Open(provider);
            Recordings.Write("TransactionSearch", Recordings.Page(null, Recordings.Transaction("T1", new DateTime(2024, 1, 5, 10, 0, 0, DateTimeKind.Utc), "10.00", null)));
            Recordings.RefreshAndWait(account, From, To, 1);
            PaymentProviderErrorEventArgs error = null;
            // Subscribed after the first refresh, so only the second refresh's error is captured.
            provider.ProviderErrorOccured += (sender, e) => error = e;

            Recordings.Write("TransactionSearch", Recordings.Page(Recordings.Error("10007")));
            Recordings.RefreshAndWait(account, From, To, 1);

            Assert.Equal("10007", ((PaymentProviderServiceException)error.Exception).FirstError().ErrorCode);
            Assert.False(account.Busy);
            // The failed search leaves the transaction from the first refresh in place.
            Assert.Single(account.Transactions);
        }
    }
}
