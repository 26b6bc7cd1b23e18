/*
 * Carries the credentials and the transactions that a detail load should work on, passed from the
 * account model to whoever handles the detail request.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
    using Torderel.Unternehmen.PaymentProvider.Common;
    using System.Collections.Generic;

    internal class AccountTransactionDetailsEventArgs : AccountEventArgs
    {
        public AccountTransactionDetailsEventArgs(ICredentials credentials, IEnumerable<TransactionBase> transactions)
            : base(credentials)
        {
            this.Transactions = transactions;
        }

        public IEnumerable<TransactionBase> Transactions { get; protected set; }
    }
}
