/*
 * Checks how PayPal transactions become gross and fee ledger items and how their default invoice
 * IDs, booking texts and information lines are built. It also covers template-driven text
 * creation, proxy detection, the credential indexer and validation, and the change notifications
 * of the credentials view model. Most tests build a SandboxTransaction through the Transaction
 * helper, so only the argument under test varies from case to case. Tests that read or write
 * settings wrap them in a SettingScope. The page-count rule is reached by reflection on the
 * provider's base type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal;
using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;
using Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox;
using Torderel.Unternehmen.PaymentProvider.PayPal.Wpf;
using Xunit;

namespace PayPal.Tests
{
    /// <summary>
    /// Minimal invoice record that lets tests feed a ReceiptID or address parts into ledger items
    /// without a PayPal response.
    /// </summary>
    public class InvoiceData : IInvoiceInformation
    {
        public string Name { get; set; }
        public string Street { get; set; }
        public string AdditionalStreetInfo { get; set; }
        public string CityName { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public string ReceiptID { get; set; }
    }

    /// <summary>
    /// A concrete CredentialBase whose IsAppropriate returns true, so the base class indexer and
    /// its notifications can be tested alone.
    /// </summary>
    internal sealed class TestCredentials : CredentialBase
    {
        public override bool IsAppropriate()
        {
            return true;
        }
    }

    /// <summary>The rules the ledger texts, credentials, accounts and paging rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Shared by every helper transaction; the expected information strings below end with its
        /// time of day.
        /// </summary>
        private static readonly DateTime Time = new DateTime(2024, 3, 1, 14, 3, 9);

        /// <summary>
        /// Builds a completed payment from the fixed shop name with gross 10 EUR and fee -0.5 EUR;
        /// callers override only ID, email, type or invoice data.
        /// </summary>
        private static SandboxTransaction Transaction(string id = "T1", string email = "a@b.example", string type = "Payment", IInvoiceInformation invoice = null)
        {
            return new SandboxTransaction
            {
                TransactionId = id, Email = email, Type = type, Name = "Shop", State = "Completed", Timestamp = Time,
                GrossAmount = 10, GrossAmountCurrency = "EUR", FeeAmount = -0.5, FeeAmountCurrency = "EUR", InvoiceInformation = invoice
            };
        }

        /// <summary>
        /// Without a receipt the transaction ID is cut to its first 12 characters. A receipt ID
        /// takes precedence and loses the space and the non-ASCII letter. An empty receipt falls
        /// back to the transaction ID.
        /// </summary>
        [Theory]
        [InlineData("1AB23456CD789012X", null, "1AB23456CD78")]
        [InlineData("T1", "R-12/3 ä", "R-12/3")]
        [InlineData("T1", "", "T1")]
        public void DefaultInvoiceId_IsCutTo12AndCleaned(string id, string receipt, string expected)
        {
            // A null receipt means no invoice object at all, which is a different case from an
            // invoice whose ReceiptID is empty.
            var invoice = receipt == null ? null : new InvoiceData { ReceiptID = receipt };
            Assert.Equal(expected, new GrossCashLedgerItem(Transaction(id, invoice: invoice)).InvoiceId);
        }

        [Fact]
        public void InvoiceId_Set_IsAnnouncedUnderItsName()
        {
            var item = new GrossCashLedgerItem(Transaction());
            var changes = new List<string>();
            // Records every notification, so the assertion also proves that setting InvoiceId
            // announces no other property.
            item.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            item.InvoiceId = "RE-1";

            Assert.Equal(new[] { "InvoiceId" }, changes);
        }

        /// <summary>
        /// The gross text is the email with the non-ASCII first letter turned into a question mark,
        /// or the type when the email is empty. The fee text is the fixed prefix followed by the
        /// part before the at sign, or by the type.
        /// </summary>
        [Theory]
        [InlineData("Ωmega@shop.example", "Payment", "?mega@shop.example", "Gebühren ?mega")]
        [InlineData("", "Refund", "Refund", "Gebühren Refund")]
        public void DefaultBookingText_ReplacesInvalidCharacters(string email, string type, string gross, string fee)
        {
            var transaction = Transaction(email: email, type: type);
            Assert.Equal(gross, new GrossCashLedgerItem(transaction).BookingText);
            Assert.Equal(fee, new FeeCashLedgerItem(transaction).BookingText);
        }

        /// <summary>
        /// Information joins name, street, postal code and city. A country other than Germany goes
        /// in parentheses before the postal code, and without a city the address ends after the
        /// street. The tail adds state, quoted receipt ID and transaction time.
        /// </summary>
        [Theory]
        [InlineData("Germany", "10115", "Berlin", "Shop, Main 1, 10115 Berlin | Brt.Completed'R1' um 14:03:09")]
        [InlineData("Austria", "1010", "Wien", "Shop, Main 1, (Austria) 1010 Wien | Brt.Completed'R1' um 14:03:09")]
        [InlineData("Austria", "1010", null, "Shop, Main 1 | Brt.Completed'R1' um 14:03:09")]
        public void DefaultInformation_FromInvoiceData(string country, string postalCode, string city, string expected)
        {
            var invoice = new InvoiceData { Name = "Shop", Street = "Main 1", CountryName = country, PostalCode = postalCode, CityName = city, ReceiptID = "R1" };
            Assert.Equal(expected, new GrossCashLedgerItem(Transaction(invoice: invoice)).Information);
        }

        /// <summary>
        /// A template is a format string followed by comma-separated property paths. A path may go
        /// through nested objects, and the space in the Timestamp path is tolerated. A null step,
        /// as with no invoice, gives empty text, and an unmatched placeholder makes the whole
        /// result empty. A template without paths comes back unchanged, braces included.
        /// </summary>
        [Theory]
        [InlineData("{0} {1},Name,TransactionId", "Shop T1")]
        [InlineData("{0}|{1},Timestamp. Year,InvoiceInformation.Name", "2024|")]
        [InlineData("{0} {2},Name", "")]
        [InlineData("Fest {0}", "Fest {0}")]
        public void GenericTextCreatorStrategy_FollowsTemplate(string template, string expected)
        {
            Assert.Equal(expected, new GenericTextCreatorStrategy(typeof(SandboxTransaction), template).CreateText(Transaction()));
        }

        [Fact]
        public void GenericTextCreatorStrategy_UnknownProperty_Throws()
        {
            // An unknown property path fails in the constructor already, before CreateText is ever
            // called.
            Assert.Throws<InvalidOperationException>(() => new GenericTextCreatorStrategy(typeof(SandboxTransaction), "{0},Unknown"));
        }

        /// <summary>A proxy on this machine answers the probe with the given status line.</summary>
        [Theory]
        [InlineData("407 Proxy Authentication Required", ProxyCredentialHelper.ProxyNeedCredentials.Yes)]
        [InlineData("200 OK", ProxyCredentialHelper.ProxyNeedCredentials.No)]
        [InlineData(null, ProxyCredentialHelper.ProxyNeedCredentials.No)]
        public void ProxyCredentialHelper_AsksTheProxy(string status, ProxyCredentialHelper.ProxyNeedCredentials expected)
        {
            // Port 0 lets the system pick a free port; the chosen one is read back from
            // LocalEndpoint when the proxy address is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The process-wide default proxy is saved here and restored in finally, so later tests
            // using WebRequest see the original.
            var proxy = WebRequest.DefaultWebProxy;
            // A one-shot fake proxy: it accepts a single connection, consumes the request with one
            // read and replies with the status under test and an empty body.
            var answer = System.Threading.Tasks.Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    stream.Read(new byte[4096], 0, 4096);
                    var reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(reply, 0, reply.Length);
                }
            });
            try
            {
                // With a null status no proxy is set, so the probe goes direct and the listener is
                // never contacted; No is expected then.
                WebRequest.DefaultWebProxy = status == null ? null : new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                ProxyCredentialHelper.TryDestination(new Uri("http://paypal.test/"));
                Assert.Equal(expected, ProxyCredentialHelper.ProxyCredentialsNeeded);
                // The listener task ends only after serving a connection: with no proxy it must
                // still be waiting after 200 ms, and with a proxy it must end within 5 s.
                Assert.Equal(status != null, answer.Wait(status == null ? 200 : 5000));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                listener.Stop();
            }
        }

        /// <summary>
        /// Six writes must produce exactly two User and two Signature notifications, in that order,
        /// so not every assignment is announced. Writing null removes User, and reading it back
        /// then yields null.
        /// </summary>
        [Fact]
        public void CredentialBaseIndexer_AddsChangesAndRemoves()
        {
            CredentialBase credentials = new TestCredentials();
            var changes = new List<string>();
            credentials.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            Assert.Null(credentials["User"]);
            credentials["User"] = "a";
            credentials["User"] = "a";
            credentials["User"] = "b";
            credentials["User"] = null;
            credentials["Signature"] = null;
            credentials["Signature"] = "s";

            Assert.Null(credentials["User"]);
            Assert.Equal("s", credentials["Signature"]);
            Assert.Equal(new[] { "User", "User", "Signature", "Signature" }, changes);
        }

        /// <summary>
        /// IsAppropriate needs a non-empty user, password and signature. On success it writes the
        /// user to PayPalName and sets PayPalUseSignatur; on failure both keep the values the scope
        /// gave them. The password reads back unchanged in every case.
        /// </summary>
        [Theory]
        [InlineData("seller", "geheim", "SIG", true)]
        [InlineData("seller", "", "SIG", false)]
        [InlineData("seller", "geheim", "", false)]
        [InlineData("", "geheim", "SIG", false)]
        public void CredentialModelIsAppropriate_NeedsUserPasswordAndSignature(string user, string password, string signature, bool expected)
        {
            // The settings start blank and false, so any change the assertions see was written by
            // IsAppropriate.
            using (new SettingScope("PayPalName", "", "PayPalSignatur", "", "PayPalUseSignatur", false))
            {
                var credentials = new SandboxCredentialModel { Username = user, Password = password, Signature = signature };

                Assert.Equal(expected, credentials.IsAppropriate());
                Assert.Equal(expected ? user : "", Settings.Default.PayPalName);
                Assert.Equal(expected, Settings.Default.PayPalUseSignatur);
                Assert.Equal(password, credentials.Password);
            }
        }

        /// <summary>
        /// Distinct tolerates repeated names; switching to certificate must raise exactly these
        /// four, in the order they first appear.
        /// </summary>
        [Fact]
        public void CredentialsViewModel_TypeSwitch_RefreshesBothRowsAndTheCertificateName()
        {
            using (new SettingScope("PayPalName", "", "PayPalSignatur", "", "PayPalUseSignatur", true))
            {
                var model = new SandboxCredentialModel();
                var changes = new List<string>();
                new CredentialsViewModel(model).PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

                model.CredentialType = AuthentificationType.Certificate;

                Assert.Equal(new[] { "SignaturVisibility", "SignaturUsibility", "CertificateVisibility", "CertificateName" }, changes.Distinct());
            }
        }

        /// <summary>
        /// Each transaction yields a gross and a fee item, but only those marked ToUpload reach
        /// TransactionsChanged and ConvertTransactions. Adding the held one raises nothing.
        /// Flipping its flag on adds its two items, and flipping the other off removes that one's
        /// pair.
        /// </summary>
        [Fact]
        public void AccountModel_PassesOnlyTransactionsToUpload()
        {
            var account = new AccountModel(ProviderModelFactory.CreateInstance());
            var changes = new List<string>();
            // Each record is the action plus the item types, taken from NewItems for Add and from
            // OldItems otherwise.
            account.TransactionsChanged += (sender, e) => changes.Add(e.Action + " " + string.Join(",", (e.Action == NotifyCollectionChangedAction.Add ? e.NewItems : e.OldItems).Cast<ICashLedgerItem>().Select(i => i.Type)));
            var upload = Transaction("T1");
            upload.ToUpload = true;
            var held = Transaction("T2");

            account.Transactions.Add(upload);
            account.Transactions.Add(held);
            Assert.Equal(new[] { "Add Gross,Fee" }, changes);
            Assert.Equal(2, account.ConvertTransactions().Count());

            held.ToUpload = true;
            upload.ToUpload = false;
            Assert.Equal(new[] { "Add Gross,Fee", "Add Gross,Fee", "Remove Gross,Fee" }, changes);
        }

        /// <summary>
        /// Last size 100 gives 5 pages for a frame of 1000 and 1 for a frame of 150; a last size of
        /// 0 gives 1.
        /// </summary>
        [Theory]
        [InlineData(100, 1000, 5)]
        [InlineData(100, 150, 1)]
        [InlineData(0, 1000, 1)]
        public void DefaultPageCount_FromLastSuccessfulPageSize(int lastPageSize, int frameSize, int expected)
        {
            var provider = ProviderModelFactory.CreateInstance();
            // The method is non-public and declared on the base type, so it is looked up there and
            // invoked on the provider instance.
            var method = provider.GetType().BaseType.GetMethod("DefaultPageCount", BindingFlags.Instance | BindingFlags.NonPublic);
            using (new SettingScope("LastSuccessfullPageSize", lastPageSize))
            {
                Assert.Equal(expected, method.Invoke(provider, new object[] { frameSize }));
            }
        }
    }
}
