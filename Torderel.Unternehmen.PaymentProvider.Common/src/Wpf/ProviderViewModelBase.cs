/*
 * Base of a provider's view model. The provider model is built by CreateModel on first use.
 * OpenAccount shows the credentials dialog and lets the model open the account with what the user
 * entered. Progress of the model arrives at ProgressChangedEvent and is passed on through
 * ProgressChanged.
 */
using System.ComponentModel;
using System.Windows;

namespace Torderel.Unternehmen.PaymentProvider.Common.Wpf
{
public abstract class ProviderViewModelBase : IWpfPaymentProvider
{
    private IPaymentProvider model;

    public IPaymentProvider Model
    {
        get
        {
            if (model == null)
            {
                model = CreateModel();
            }

            return model;
        }
    }

    /// <summary>
    /// Built anew on every read: an element can stand in only one place, and each account tab
    /// shows it as its header.
    /// </summary>
    public UIElement View
    {
        get { return CreateView(); }
    }

    public string LastMessage { get; protected set; }

    public event ProgressChangedEventHandler ProgressChanged;

    protected abstract IPaymentProvider CreateModel();

    protected abstract UIElement CreateView();

    /// <summary>
    /// Returns the credentials the user confirmed, or null when the dialog was cancelled.
    /// </summary>
    public abstract ICredentials ShowCredentialDialog(ICredentials defaultValue);

    public abstract IWpfAccount CreateAccountView(IAccount account);

    /// <summary>
    /// Null when the dialog is cancelled; the model returns null when opening fails (its error
    /// is reported through the model's ProviderErrorOccured).
    /// </summary>
    public IAccount OpenAccount()
    {
        ICredentials credentials = ShowCredentialDialog(null);

        if (credentials == null)
        {
            return null;
        }

        return Model.OpenAccount(credentials);
    }

    protected void ProgressChangedEvent(object sender, ProgressChangedEventArgs e)
    {
        var temp = ProgressChanged;

        this.LastMessage = e.UserState == null ? null : e.UserState.ToString();

        if (temp != null)
        {
            temp(this, e);
        }
    }
}
}
