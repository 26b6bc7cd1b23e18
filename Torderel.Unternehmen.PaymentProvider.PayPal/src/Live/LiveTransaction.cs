/*
 * Turns one live search result into a LiveTransaction through an implicit conversion, with the
 * same rules as SandboxTransaction uses for the sandbox results.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Live
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Repräsentiert Live Transaktions Instanz
    /// </summary>
    public sealed class LiveTransaction : TransactionBase
    {
        /// <summary>
        /// ToUpload is true only when the status is completed or contains refunded, the gross or
        /// fee amount is in EUR, and the type is neither authorization nor fee reversal. The
        /// timestamp is converted to local time.
        /// </summary>
        public static implicit operator LiveTransaction(PaymentTransactionSearchResultType payPalTransaction)
        {
            var statusUploadable = payPalTransaction.Status.Equals("completed", StringComparison.InvariantCultureIgnoreCase)
                || payPalTransaction.Status.ToLower().Contains("refunded");
            var euro = IsEuro(payPalTransaction.GrossAmount) || IsEuro(payPalTransaction.FeeAmount);
            var typeUploadable = !payPalTransaction.Type.Equals("authorization", StringComparison.InvariantCultureIgnoreCase)
                && !payPalTransaction.Type.Equals("fee reversal", StringComparison.InvariantCultureIgnoreCase);

            var result = new LiveTransaction
            {
                ToUpload = statusUploadable && euro && typeUploadable,
                Timestamp = payPalTransaction.Timestamp.ToLocalTime(),
                Type = payPalTransaction.Type,
                State = payPalTransaction.Status,
                TransactionId = payPalTransaction.TransactionID,
                Email = payPalTransaction.Payer,
                Name = payPalTransaction.PayerDisplayName
            };

            // A missing amount becomes 0 and its currency is left unset.
            if (payPalTransaction.GrossAmount != null)
            {
                result.GrossAmount = Convert.ToDouble(payPalTransaction.GrossAmount.Value, CultureInfo.InvariantCulture);
                result.GrossAmountCurrency = payPalTransaction.GrossAmount.currencyID.ToString();
            }

            if (payPalTransaction.NetAmount != null)
            {
                result.NetAmount = Convert.ToDouble(payPalTransaction.NetAmount.Value, CultureInfo.InvariantCulture);
                result.NetAmountCurrency = payPalTransaction.NetAmount.currencyID.ToString();
            }

            if (payPalTransaction.FeeAmount != null)
            {
                result.FeeAmount = Convert.ToDouble(payPalTransaction.FeeAmount.Value, CultureInfo.InvariantCulture);
                result.FeeAmountCurrency = payPalTransaction.FeeAmount.currencyID.ToString();
            }

            return result;
        }

        private static bool IsEuro(BasicAmountType amount)
        {
            return amount != null && amount.currencyID == CurrencyCodeType.EUR;
        }
    }
}
