/*
 * A payment provider as the main window uses it: it opens an account (asking for the credentials
 * first), builds the view model of an opened account and reports its progress.
 */
namespace Torderel.Unternehmen.PaymentProvider.Common.Wpf
{
public interface IWpfPaymentProvider : INotifyProgressChanged
{
    /// <summary>
    /// Returns null when the user cancels or the account could not be opened.
    /// </summary>
    IAccount OpenAccount();

    IWpfAccount CreateAccountView(IAccount account);
}
}
