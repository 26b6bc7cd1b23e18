/*
 * Turns one sandbox search result into a SandboxTransaction through an implicit conversion. The
 * conversion copies the identity, payer and status fields, parses the three amounts, and uses
 * small predicates to decide whether the transaction is marked for upload.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox
{
    using System;

    /// <summary>
    /// Repräsentiert Sandbox Transaktions Instanz
    /// </summary>
    public sealed class SandboxTransaction : TransactionBase
    {
        /// <summary>
        /// ToUpload is true only when the status is completed or contains refunded, the gross or
        /// fee amount is in EUR, and the type is neither authorization nor fee reversal. Example:
        /// status "Partially Refunded", gross in USD, fee in EUR and type "Refund" gives true; the
        /// same data with type "Authorization" gives false. The timestamp is converted to local
        /// time.
        /// </summary>
        public static implicit operator SandboxTransaction(PaymentTransactionSearchResultType payPalTransaction)
        {
            var result = new SandboxTransaction
            {
                ToUpload = TransactionStatusIsCompleted(payPalTransaction) || TransactionStatusIsRefunded(payPalTransaction)
                    ? GrossAmountIsInEuro(payPalTransaction) || FeeAmountIsInEuro(payPalTransaction)
                    ? !TransactionTypeIsAuthorization(payPalTransaction) && !TransactionTypeIsFeeReversal(payPalTransaction)
                    : false
                    : false,

                Timestamp = payPalTransaction.Timestamp.ToLocalTime(),
                Type = payPalTransaction.Type,
                State = payPalTransaction.Status,
                TransactionId = payPalTransaction.TransactionID,
                Email = payPalTransaction.Payer,
                Name = payPalTransaction.PayerDisplayName
            };

            // Amounts are parsed with the invariant culture; a missing amount becomes 0 and its
            // currency is left unset.
            if (payPalTransaction.GrossAmount != null)
            {
                result.GrossAmount = Convert.ToDouble(payPalTransaction.GrossAmount.Value, System.Globalization.CultureInfo.InvariantCulture);
                result.GrossAmountCurrency = payPalTransaction.GrossAmount.currencyID.ToString();
            }
            else
            {
                result.GrossAmount = 0;
            }

            if (payPalTransaction.NetAmount != null)
            {
                result.NetAmount = Convert.ToDouble(payPalTransaction.NetAmount.Value, System.Globalization.CultureInfo.InvariantCulture);
                result.NetAmountCurrency = payPalTransaction.NetAmount.currencyID.ToString();
            }
            else
            {
                result.NetAmount = 0;
            }

            if (payPalTransaction.FeeAmount != null)
            {
                result.FeeAmount = Convert.ToDouble(payPalTransaction.FeeAmount.Value, System.Globalization.CultureInfo.InvariantCulture);
                result.FeeAmountCurrency = payPalTransaction.FeeAmount.currencyID.ToString();
            }
            else
            {
                result.FeeAmount = 0;
            }

            return result;
        }

        private static bool TransactionTypeIsFeeReversal(PaymentTransactionSearchResultType payPalTransaction)
        {
            return payPalTransaction.Type.Equals("fee reversal", StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool TransactionTypeIsAuthorization(PaymentTransactionSearchResultType payPalTransaction)
        {
            return payPalTransaction.Type.Equals("authorization", StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool FeeAmountIsInEuro(PaymentTransactionSearchResultType payPalTransaction)
        {
            // A missing fee amount counts as not in EUR; the gross check below works the same way.
            return payPalTransaction.FeeAmount != null && payPalTransaction.FeeAmount.currencyID == CurrencyCodeType.EUR;
        }

        private static bool GrossAmountIsInEuro(PaymentTransactionSearchResultType payPalTransaction)
        {
            return payPalTransaction.GrossAmount != null && payPalTransaction.GrossAmount.currencyID == CurrencyCodeType.EUR;
        }

        private static bool TransactionStatusIsRefunded(PaymentTransactionSearchResultType payPalTransaction)
        {
            // Matches any status containing refunded, such as a partial refund, whereas completed
            // must match exactly, ignoring case.
            return payPalTransaction.Status.ToLower().Contains("refunded");
        }

        private static bool TransactionStatusIsCompleted(PaymentTransactionSearchResultType payPalTransaction)
        {
            return payPalTransaction.Status.Equals("completed", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
