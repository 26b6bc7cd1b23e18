/*
 * Runs a PayPal account end to end against the local BediServer. A TransactionSearch recording of
 * three transactions over two months is played back by the account's refresh. MainModel gathers
 * the items into its cash ledger, Upload sends them, and the test reads the zip the server stored.
 * A second test shows that an out-of-range amount fails before any temporary folder is left behind
 * or anything is sent.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Torderel.Unternehmen.PaymentProvider;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal;
using Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox;
using Xunit;

namespace Program.Tests
{
    /// <summary>A recorded account collected by MainModel and uploaded to the stand-in.</summary>
    public class UploadTests
    {
        /// <summary>
        /// XML namespaces of the archive's document.xml and of the per-month invoice files.
        /// </summary>
        private static readonly XNamespace Archive = "http://xml.vendor.example/bedi/tps/document/v03.0";
        private static readonly XNamespace Invoice = "http://xml.vendor.example/bedi/tps/invoice/v030";

        [Fact]
        public void RecordingOfTwoMonths_IsCollectedAndUploaded_AsOneZipWithDocumentXmlAndOneFilePerMonth()
        {
            var server = StandIn.Server;
            // Given newest first; the single gross without a fee at the end of the item list shows
            // items keep this order.
            Recording.TransactionSearch(
                Ledger.Tx("T3-0000000000000", new DateTime(2024, 2, 20, 9, 30, 0, DateTimeKind.Utc), "50.00", "-1.75"),
                Ledger.Tx("T2-0000000000000", new DateTime(2024, 2, 3, 16, 0, 0, DateTimeKind.Utc), "20.00", "-0.90"),
                Ledger.Tx("T1-0000000000000", new DateTime(2024, 1, 10, 10, 0, 0, DateTimeKind.Utc), "10.00", null));
            // Prepare runs before MainModel is built, so its cash ledger is created with no
            // consultant or client set.
            Ledger.Prepare();
            var main = new MainModel();
            var ledger = Ledger.Target(main.CashLedger, 1001, 1, "Kasse PayPal");
            var provider = ProviderModelFactory.CreateInstance();
            var account = provider.OpenAccount(provider.CreateCredentials());
            main.Accounts.Add(account);

            // The range covers both months of the recording; the refresh must finish before the
            // ledger is inspected.
            Recording.RefreshAndWait(account, new DateTime(2024, 1, 1), new DateTime(2024, 2, 29, 23, 59, 59));

            Assert.False(ledger.DataRefreshing);
            Assert.Equal(new[] { "Gross 1360", "Fee 4970", "Gross 1360", "Fee 4970", "Gross 1360" },
                ledger.Items.Cast<ICashLedgerItem>().Select(e => e.Type + " " + e.AccountNo));
            // Collecting again must not duplicate entries already taken over by the refresh.
            main.OnCollectCashLedgerItems();
            Assert.Equal(5, ledger.Items.Count);
            Assert.True(ledger.Dirty);

            // Upload returns the number of entries sent; afterwards Dirty must be false.
            Assert.Equal(5, ledger.Upload());

            Assert.False(ledger.Dirty);
            // The server stores uploads under a consultant folder and a client folder inside;
            // Single demands exactly one zip.
            var zip = Directory.GetFiles(Path.Combine(server.Folder, "1001", "1"), "*.zip").Single();
            using (var archive = ZipFile.OpenRead(zip))
            {
                Func<string, XDocument> entry = name => XDocument.Load(archive.GetEntry(name).Open());
                // One invoice file per month plus document.xml, which lists them as extensions
                // with the header's consultant and client.
                Assert.Equal(new[] { "2024-01.xml", "2024-02.xml", "document.xml" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                var document = entry("document.xml").Root;
                Assert.Equal("1001", document.Element(Archive + "header").Element(Archive + "consultantNumber").Value);
                Assert.Equal("1", document.Element(Archive + "header").Element(Archive + "clientNumber").Value);
                var extensions = document.Descendants(Archive + "extension").ToList();
                Assert.Equal(new[] { "2024-01.xml", "2024-02.xml" }, extensions.Select(e => (string)e.Attribute("datafile")));
                // Name mode: key 1 the month, key 3 the caption, no key 2 (number).
                Assert.Equal(new[] { "1=2024-02", "3=Kasse PayPal" }, extensions[1].Elements(Archive + "property").Select(p => p.Attribute("key").Value + "=" + p.Attribute("value").Value));
                // The fee-less transaction gives a single amount; the other month lists gross and
                // fee per transaction in time order.
                Assert.Equal(new[] { "10.00" }, entry("2024-01.xml").Descendants(Invoice + "amount").Select(a => a.Value));
                Assert.Equal(new[] { "20.00", "-0.90", "50.00", "-1.75" }, entry("2024-02.xml").Descendants(Invoice + "amount").Select(a => a.Value));
            }
        }

        [Fact]
        public void EntryOutOfRange_StopsTheUploadBeforeSending_AndLeavesNoTemporaryFolder()
        {
            var server = StandIn.Server;
            var ledger = Ledger.Model(1001, 2);
            // A gross of 1e10 is beyond the writer's range, so Upload throws OverflowException.
            ledger += ProviderModelFactory.CreateInstance().ConvertTransactions(new SandboxTransaction[] { Ledger.Tx("T9-0000000000000", new DateTime(2024, 3, 5, 12, 0, 0), "10000000000.00", null) });
            var temp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TORDEREL", "DATEN", "EZahlungstransfer");
            // A missing folder counts as empty, so before and after compare even when no upload
            // has ever run.
            Func<string[]> folders = () => Directory.Exists(temp) ? Directory.GetDirectories(temp) : new string[0];
            var before = folders();

            Assert.Throws<OverflowException>(() => ledger.Upload());

            Assert.Equal(before, folders());
            // Nothing for client 2 reached the server, and the ledger stays dirty for a later
            // attempt.
            Assert.False(Directory.Exists(Path.Combine(server.Folder, "1001", "2")));
            Assert.True(ledger.Dirty);
        }
    }
}
