/*
 * The PayPal side of a transaction as the accounts and ledger items see it: identity, payer,
 * state, the three amounts with their currencies, whether it is to be uploaded, and the invoice
 * details a detail load fills in. ToUpload and InvoiceInformation announce their changes. Also the
 * contracts for invoice details and PayPal credentials and the two ways to authenticate.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
    using Torderel.Unternehmen.PaymentProvider.Common;
    using System;
    using System.ComponentModel;

    public interface ITransaction : INotifyPropertyChanged
    {
        DateTime Timestamp { get; }
        string Type { get; }
        string State { get; }
        string TransactionId { get; }
        string Email { get; }
        string Name { get; }
        double GrossAmount { get; }
        string GrossAmountCurrency { get; }
        double FeeAmount { get; }
        string FeeAmountCurrency { get; }
        IInvoiceInformation InvoiceInformation { get; }
    }

    public interface IInvoiceInformation
    {
        string Name { get; }
        string Street { get; }
        string AdditionalStreetInfo { get; }
        string CityName { get; }
        string CountryName { get; }
        string PostalCode { get; }
        string ReceiptID { get; }
    }

    public interface IPayPalCredentials
    {
        string Username { get; }
        string Password { get; }
        string Signature { get; }
    }

    public enum AuthentificationType
    {
        Signatur,
        Certificate
    }

    public abstract class TransactionBase : NotifyPropertyChangedBase, ITransaction
    {
        private bool toUpload;
        private IInvoiceInformation invoiceInformation;

        public bool ToUpload
        {
            get
            {
                return this.toUpload;
            }
            set
            {
                this.toUpload = value;
                NotifyPropertyChangedEvent("ToUpload");
            }
        }

        public IInvoiceInformation InvoiceInformation
        {
            get
            {
                return this.invoiceInformation;
            }
            set
            {
                this.invoiceInformation = value;
                NotifyPropertyChangedEvent("InvoiceInformation");
            }
        }

        public DateTime Timestamp { get; set; }
        public string Type { get; set; }
        public string State { get; set; }
        public string TransactionId { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public double GrossAmount { get; set; }
        public string GrossAmountCurrency { get; set; }
        public double NetAmount { get; set; }
        public string NetAmountCurrency { get; set; }
        public double FeeAmount { get; set; }
        public string FeeAmountCurrency { get; set; }
    }
}
