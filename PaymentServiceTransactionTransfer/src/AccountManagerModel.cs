/*
 * Empty internal model with only a parameterless constructor; it holds no state.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
	using Torderel.Unternehmen.PaymentProvider.Common;

	internal class AccountManagerModel
	{        

		/// <summary>
		/// Constructor
		/// </summary>
		public AccountManagerModel()
		{
		}
	}
}
