/*
 * Builds the text creators of a cash ledger item: the default method when no strategy is set,
 * otherwise a GenericTextCreatorStrategy over the item's source, shared by all items through the
 * strategies cache.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
    using Torderel.Unternehmen.PaymentProvider.Common;

    public abstract partial class CashLedgerItemBase
    {
        /// <summary>
        /// A strategy is a template of the form "format,path,path" (see GenericTextCreatorStrategy),
        /// e.g. "{0} {1},Name,TransactionId".
        /// </summary>
        private TextCreatorStrategy BuildTextCreator(TextCreatorStrategy defaultCreator, string strategy)
        {
            if (string.IsNullOrEmpty(strategy))
            {
                return defaultCreator;
            }

            ITextCreatorStrategy creator;

            if (!strategies.TryGetValue(strategy, out creator))
            {
                creator = new GenericTextCreatorStrategy(this.Source.GetType(), strategy);
                strategies.Add(strategy, creator);
            }

            return creator.CreateText;
        }
    }
}
