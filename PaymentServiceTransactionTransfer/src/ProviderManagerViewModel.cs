/*
 * Supplies the payment providers the UI can pick from. The list is built lazily on first read and
 * holds a single PayPal provider view model, which ChooseProvider returns.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
    using Torderel.Unternehmen.PaymentProvider.Common.Wpf;
    using Torderel.Unternehmen.PaymentProvider.PayPal.Wpf;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// View model holding the available payment providers
    /// </summary>
    internal class ProviderManagerViewModel
    {
        private IList<IWpfPaymentProvider> providerList;

        /// <summary>
        /// List of all providers
        /// </summary>
        public IList<IWpfPaymentProvider> ProviderList
        {
            get
            {
                // Assigning null through the setter makes the next read rebuild the default list.
                if (this.providerList == null)
                {
                    this.providerList = CreateProviderList();
                }
                return this.providerList;
            }
            set
            {
                this.providerList = value;
            }
        }

        /// <summary>
        /// Add each implemented <see cref="IWpfPaymentProvider"/> into list
        /// </summary>
        /// <returns>A ist with all providers</returns>
        private IList<IWpfPaymentProvider> CreateProviderList()
        {
            // Each call creates new provider instances, but the getter caches the result, so this
            // runs once per view model unless the list is reset to null.
            return new List<IWpfPaymentProvider>()
            {
                new ProviderViewModel()
            };
        }

        /// <summary>
        /// Select and initialize provider
        /// </summary>
        /// <returns>A payment provider</returns>
        public IWpfPaymentProvider ChooseProvider()
        {
            // Always returns the first entry; First throws InvalidOperationException if the list
            // was replaced with an empty one.
            return ProviderList.First();
        }
    }
}
