/*
 * Turns payment-service credentials into a SOAP security header and provides the two cash-book
 * entry kinds made from one transaction: the gross entry and the fee entry. Each entry reads its
 * amount and currency from its source transaction at the time of access, and the fee entry can
 * take its booking text, cost and information strategies from settings. InvoiceInformation holds
 * the detail fields that the live provider fills from a transaction's detail response.
 */
using System;
using Torderel.Unternehmen.PaymentProvider.PayPal.Live;
using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;

namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
    using Torderel.Unternehmen.PaymentProvider.Common;

    internal static class CredentialsExtensions
    {
        /// <summary>
        /// Copies username, password and signature directly into the header's user id and password
        /// credentials.
        /// </summary>
        public static CustomSecurityHeaderType GetSecurityHeader(this IPayPalCredentials credentials)
        {
            return new CustomSecurityHeaderType
            {
                Credentials = new UserIdPasswordType
                {
                    Username = credentials.Username,
                    Password = credentials.Password,
                    Signature = credentials.Signature
                }
            };
        }
    }

    public class FeeCashLedgerItem : CashLedgerItemBase
    {
        public FeeCashLedgerItem(ITransaction source)
            : base(source)
        {
        }

        public override CashLedgerItemType Type
        {
            get
            {
                return CashLedgerItemType.Fee;
            }
        }

        protected override string CashLedgerItemTypeName()
        {
            return "Geb.";
        }

        /// <summary>
        /// The getter always reads the source's fee amount. The setter discards the value and only
        /// raises a change notification, so the amount cannot be edited.
        /// </summary>
        public override double Amount
        {
            get
            {
                return Source.FeeAmount;
            }
            set
            {
                this.NotifyPropertyChangedEvent("Amount");
            }
        }

        public override string CurrencyCode
        {
            get
            {
                return this.Source.FeeAmountCurrency;
            }
            set
            {
                this.NotifyPropertyChangedEvent("CurrencyCode");
            }
        }

        /// <summary>
        /// Keeps the base default text up to the first '@' and puts "Gebühren" in front of it; for
        /// example, "Order 42@shop" becomes "Gebühren Order 42", and text without an '@' is used in
        /// full.
        /// </summary>
        protected override string DefaultText()
        {
            return string.Format("Gebühren {0}", base.DefaultText().Split('@')[0]);
        }

        /// <summary>
        /// A null or empty setting falls back to the base strategy. The three overrides below
        /// follow the same rule with their own settings.
        /// </summary>
        protected override string GetBookingTextStrategy()
        {
            if(string.IsNullOrEmpty(Settings.Default.FeeBookingTextStrategy))
            {
                return base.GetBookingTextStrategy();
            }
            return Settings.Default.FeeBookingTextStrategy;
        }

        protected override string GetCost1Strategy()
        {
            if(string.IsNullOrEmpty(Settings.Default.FeeCost1Strategy))
            {
                return base.GetCost1Strategy();
            }
            return Settings.Default.FeeCost1Strategy;
        }

        protected override string GetCost2Strategy()
        {
            if(string.IsNullOrEmpty(Settings.Default.FeeCost2Strategy))
            {
                return base.GetCost2Strategy();
            }
            return Settings.Default.FeeCost2Strategy;
        }

        protected override string GetInformationStrategy()
        {
            if(string.IsNullOrEmpty(Settings.Default.FeeInformationStrategy))
            {
                return base.GetInformationStrategy();
            }
            return Settings.Default.FeeInformationStrategy;
        }
    }

    public class GrossCashLedgerItem : CashLedgerItemBase
    {
        public GrossCashLedgerItem(ITransaction source)
            : base(source)
        {
        }

        public override CashLedgerItemType Type
        {
            get
            {
                return CashLedgerItemType.Gross;
            }
        }

        protected override string CashLedgerItemTypeName()
        {
            return "Brt.";
        }

        /// <summary>
        /// As with the fee entry, the amount comes from the source transaction, here its gross
        /// amount, and assigning a value only raises the change notification.
        /// </summary>
        public override double Amount
        {
            get
            {
                return Source.GrossAmount;
            }
            set
            {
                this.NotifyPropertyChangedEvent("Amount");
            }
        }

        public override string CurrencyCode
        {
            get
            {
                return this.Source.GrossAmountCurrency;
            }
            set
            {
                this.NotifyPropertyChangedEvent("CurrencyCode");
            }
        }
    }

    /// <summary>
    /// Plain auto-properties that do not raise change notifications. ExchangeRate and ShipAmount
    /// keep the service's text unchanged, while TaxAmount is already parsed.
    /// </summary>
    internal class InvoiceInformation : NotifyPropertyChangedBase, IInvoiceInformation
    {
        public string Name { get; set; }
        public string Street { get; set; }
        public string AdditionalStreetInfo { get; set; }
        public string CityName { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public string ReceiptID { get; set; }
        public Double TaxAmount { get; set; }
        public string TaxCurrency { get; set; }
        public String ExchangeRate { get; set; }
        public String ShipAmount { get; set; }
    }
}
