/*
 * Base of an account's view model. It holds the account model, the Dirty flag of unsent range
 * changes, the transactions refresh command (built once by CreateTransactionsRefreshCommand), the
 * account view (built once by CreateView) and the provider logo shown as the tab header.
 */
using System.Windows;

namespace Torderel.Unternehmen.PaymentProvider.Common.Wpf
{
public abstract class AccountViewModelBase : NotifyPropertyChangedBase, IWpfAccount
{
    private bool dirty;
    private GenericCommand transactionsRefreshCommand;
    private UIElement view;
    private UIElement providerLogo;

    protected AccountViewModelBase(AccountBase model)
    {
        AccountModel = model;
    }

    public AccountBase AccountModel { get; private set; }

    public bool Dirty
    {
        get { return dirty; }
        set
        {
            dirty = value;
            NotifyPropertyChangedEvent("Dirty");
        }
    }

    public GenericCommand TransactionsRefreshCommand
    {
        get
        {
            if (transactionsRefreshCommand == null)
            {
                transactionsRefreshCommand = CreateTransactionsRefreshCommand();
            }

            return transactionsRefreshCommand;
        }
    }

    public UIElement View
    {
        get
        {
            if (view == null)
            {
                view = CreateView();
            }

            return view;
        }
    }

    public UIElement ProviderLogo
    {
        get { return providerLogo; }
        set
        {
            providerLogo = value;
            NotifyPropertyChangedEvent("ProviderLogo");
        }
    }

    protected abstract GenericCommand CreateTransactionsRefreshCommand();

    protected abstract UIElement CreateView();
}
}
