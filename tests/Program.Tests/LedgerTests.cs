/*
 * Tests how XmlWriterRdsExtension writes one cash ledger entry: formatting, omission of optional
 * fields, cutting of long texts and refusal of bad values. It also tests CashLedgerModel: adding
 * and removing converted transactions with the operators, the Dirty flag, the CanUpload conditions
 * and the FindMode set through the view model. Ledger models come from Ledger.Model, so the
 * settings hold the accounts 1360 and 4970.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Torderel.Unternehmen.PaymentProvider;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.PayPal;
using Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox;
using Xunit;
using Settings = Torderel.Unternehmen.PaymentProvider.Properties.Settings;

namespace Program.Tests
{
    /// <summary>The rules of XmlWriterRdsExtension and of CashLedgerModel.</summary>
    public class LedgerTests
    {
        /// <summary>
        /// Plain ICashLedgerItem whose equality is reference identity, so no two entries are ever
        /// functionally equal.
        /// </summary>
        private sealed class Entry : ICashLedgerItem
        {
            public CashLedgerItemType Type { get; set; }
            public DateTime Date { get; set; }
            public double Amount { get; set; }
            public string CurrencyCode { get; set; }
            public int AccountNo { get; set; }
            public int BuCode { get; set; }
            public string CostCategoryId { get; set; }
            public string CostCategoryId2 { get; set; }
            public double DiscountAmount { get; set; }
            public double Tax { get; set; }
            public string InvoiceId { get; set; }
            public string BookingText { get; set; }
            public string Information { get; set; }

            public bool FunctionalEquals(object obj)
            {
                return ReferenceEquals(this, obj);
            }
        }

        /// <summary>
        /// Builds an otherwise valid entry, overrides one property by name and returns the written
        /// cashLedger element. The inline value is converted to the property's type with the
        /// invariant culture, and null is assigned as is. A root element wraps the write, as the
        /// XML writer needs one.
        /// </summary>
        private static XElement Write(string property, object value)
        {
            var entry = new Entry { Date = new DateTime(2024, 1, 5), Amount = 10, CurrencyCode = "EUR", BookingText = "Verkauf", InvoiceId = "R1" };
            var info = typeof(Entry).GetProperty(property);
            info.SetValue(entry, value == null ? null : Convert.ChangeType(value, info.PropertyType, CultureInfo.InvariantCulture));
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
            {
                writer.WriteStartElement("LedgerImport");
                writer.WriteCashLedgerElement(entry);
                writer.WriteEndElement();
            }
            return XElement.Parse(text.ToString()).Element("cashLedger");
        }

        /// <summary>
        /// Amount and tax use two decimals with a dot; a tax of 100 is omitted. The business code
        /// is padded to two digits. Account numbers of 0 or 1000000000, a zero discount and empty
        /// invoice or information texts are left out. Casting a missing element to string gives
        /// null.
        /// </summary>
        [Theory]
        [InlineData("Amount", 1234.5, "amount", "1234.50")]
        [InlineData("Tax", 19, "tax", "19.00")]
        [InlineData("Tax", 100, "tax", null)]
        [InlineData("BuCode", 9, "buCode", "09")]
        [InlineData("AccountNo", 0, "accountNo", null)]
        [InlineData("AccountNo", 1000000000, "accountNo", null)]
        [InlineData("DiscountAmount", 0, "discountAmount", null)]
        [InlineData("InvoiceId", "", "invoiceId", null)]
        [InlineData("Information", "", "information", null)]
        public void CashLedgerElement_WritesFieldsInRange_AndOmitsEmptyOrOutOfRangeOptionalOnes(string property, object value, string element, string expected)
        {
            Assert.Equal(expected, (string)Write(property, value).Element(element));
        }

        /// <summary>
        /// Texts over their limit keep limit minus two characters plus "..": booking text 30,
        /// information 120, invoice ID 12. Thus 31 characters become 28 plus the marker, 30 in all.
        /// Cost category IDs are cut to 8 with no marker.
        /// </summary>
        [Theory]
        [InlineData("BookingText", 30, "bookingText", 30, "")]
        [InlineData("BookingText", 31, "bookingText", 28, "..")]
        [InlineData("Information", 121, "information", 118, "..")]
        [InlineData("InvoiceId", 13, "invoiceId", 10, "..")]
        [InlineData("CostCategoryId", 9, "costCategoryId", 8, "")]
        [InlineData("CostCategoryId2", 9, "costCategoryId2", 8, "")]
        public void CashLedgerElement_CutsLongTexts(string property, int length, string element, int kept, string marker)
        {
            // Repeating a to z, so a cut at a wrong position changes the compared text.
            var text = string.Concat(Enumerable.Range(0, length).Select(i => (char)('a' + i % 26)));

            Assert.Equal(text.Substring(0, kept) + marker, Write(property, text).Element(element).Value);
        }

        /// <summary>
        /// Amounts of plus or minus 1e10, a currency code of two letters or none, and an empty
        /// booking text all make the writer throw instead of writing.
        /// </summary>
        [Theory]
        [InlineData("Amount", 1e10, typeof(OverflowException))]
        [InlineData("Amount", -1e10, typeof(OverflowException))]
        [InlineData("CurrencyCode", "EU", typeof(OverflowException))]
        [InlineData("CurrencyCode", null, typeof(OverflowException))]
        [InlineData("BookingText", "", typeof(MissingFieldException))]
        public void CashLedgerElement_RefusesBadAmountCurrencyAndMissingBookingText(string property, object value, Type exception)
        {
            Assert.Throws(exception, () => Write(property, value));
        }

        /// <summary>
        /// Gross items take GrossAccount and fee items FeeAccount; Cost1 fills CostCategoryId and
        /// the empty Cost2 stays empty. Transaction b has no fee and so adds only a gross item,
        /// which gives three items. Subtracting a removes both of its entries. Dirty falls back to
        /// false once the ledger is empty, and Clear also resets it.
        /// </summary>
        [Fact]
        public void Plus_StampsAccountsByTypeAndSetCosts_MinusRemovesTheEntriesOfATransaction_Dirty()
        {
            var ledger = Ledger.Model();
            var provider = ProviderModelFactory.CreateInstance();
            Settings.Default.Cost1 = "KST-100";
            SandboxTransaction a = Ledger.Tx("A-00000000000000", new DateTime(2024, 1, 5, 12, 0, 0), "10.00", "-0.50");
            SandboxTransaction b = Ledger.Tx("B-00000000000000", new DateTime(2024, 1, 6, 12, 0, 0), "20.00", null);
            Assert.False(ledger.Dirty);

            ledger += provider.ConvertTransactions(new[] { a, b });

            Assert.Equal(new[] { "Gross 1360 KST-100 ", "Fee 4970 KST-100 ", "Gross 1360 KST-100 " },
                ledger.Items.Cast<ICashLedgerItem>().Select(e => e.Type + " " + e.AccountNo + " " + e.CostCategoryId + " " + e.CostCategoryId2));
            Assert.True(ledger.Dirty);

            ledger -= provider.ConvertTransactions(new[] { a });
            Assert.Equal(new[] { 20.0 }, ledger.Items.Cast<ICashLedgerItem>().Select(e => e.Amount));
            Assert.True(ledger.Dirty);
            ledger -= provider.ConvertTransactions(new[] { b });
            Assert.Empty(ledger.Items);
            Assert.False(ledger.Dirty);

            ledger += provider.ConvertTransactions(new[] { b });
            ledger.Clear();
            Assert.False(ledger.Dirty);
        }

        /// <summary>
        /// An empty ledger never allows upload. With an entry, name mode needs a caption and number
        /// mode a non-zero number, access must be granted and no refresh may be running.
        /// </summary>
        [Theory]
        [InlineData("Kasse", 0, AccountIdentType.Name, true, false, true)]
        [InlineData("", 0, AccountIdentType.Name, true, false, false)]
        [InlineData("Kasse", 0, AccountIdentType.Number, true, false, false)]
        [InlineData("", 5, AccountIdentType.Number, true, false, true)]
        [InlineData("Kasse", 0, AccountIdentType.Name, false, false, false)]
        [InlineData("Kasse", 0, AccountIdentType.Name, true, true, false)]
        public void CanUpload_NeedsLedgerTargetAccessAndNoRefresh(string caption, int number, AccountIdentType mode, bool access, bool refreshing, bool expected)
        {
            var ledger = Ledger.Model(caption: caption);
            ledger.FindMode = mode;
            ledger.Number = number;
            ledger.AccessGranted = access;
            ledger.DataRefreshing = refreshing;
            Assert.False(ledger.CanUpload());

            ledger += ProviderModelFactory.CreateInstance().ConvertTransactions(new SandboxTransaction[] { Ledger.Tx("A-00000000000000", new DateTime(2024, 1, 5, 12, 0, 0), "10.00", null) });

            Assert.Equal(expected, ledger.CanUpload());
        }

        /// <summary>
        /// Clearing the other option afterwards leaves the mode where the set option put it, so the
        /// mode follows the option written true.
        /// </summary>
        [Fact]
        public void FindMode_FollowsTheValueEitherOptionWrites()
        {
            CashLedgerModel ledger = Ledger.Model();
            var view = new CashLedgerViewModel(ledger);

            view.FindByNumber = true;
            view.FindByName = false;
            Assert.Equal(AccountIdentType.Number, ledger.FindMode);

            view.FindByName = true;
            view.FindByNumber = false;
            Assert.Equal(AccountIdentType.Name, ledger.FindMode);
        }
    }
}
