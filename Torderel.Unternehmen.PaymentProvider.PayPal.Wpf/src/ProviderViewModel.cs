/*
 * Provider-specific view model. It builds the payment provider model from a factory and routes the
 * model's progress to the base class and its errors to ErrorPolicy. It also shows the credentials
 * dialog and builds the account and header views.
 */
using System.Windows;
using Torderel.Unternehmen.PaymentProvider.Common;
using Torderel.Unternehmen.PaymentProvider.Common.Wpf;
using System;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public class ProviderViewModel : ProviderViewModelBase, INotifyProgressChanged
    {
        public ProviderViewModel()
        {
           
        }

        /// <summary>
        /// Both events are hooked before the model is returned, so progress and errors from its
        /// first use already reach the base handler and the error dialog.
        /// </summary>
        protected override IPaymentProvider CreateModel()
        {
            ProviderBase providerModel = ProviderModelFactory.CreateInstance();
            providerModel.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(base.ProgressChangedEvent);
            providerModel.ProviderErrorOccured += ProviderErrorOccured;
            return providerModel;
        }

        private void ProviderErrorOccured(object sender, PaymentProviderErrorEventArgs e)
        {
            ErrorPolicy.HandleError(e.Context, e.Exception);
        }

        /// <summary>
        /// Without a default, fresh credentials come from Model. On OK, the same object handed to
        /// CredentialsViewModel is returned. Cancel, or closing the dialog, yields a null result
        /// and therefore null.
        /// </summary>
        public override ICredentials ShowCredentialDialog(ICredentials defaultValue)
        {
            if (defaultValue == null)
            {
                defaultValue = Model.CreateCredentials();
            }

            CredentialsWindow dialog = new CredentialsWindow()
            {
                DataContext = new CredentialsViewModel(defaultValue)
            };

            dialog.Owner = Application.Current.MainWindow;

            var result = dialog.ShowDialog();

            if (result.HasValue && result.Value == true)
            {
                return defaultValue;
            }
            else
            {
                return null;
            }
        }

        public override IWpfAccount CreateAccountView(IAccount account)
        {
            // The cast throws if the account is not an AccountModel, so only accounts from this
            // provider's model may be passed in.
            AccountModel model = (AccountModel)account;
            AccountViewModel accountViewModel = new AccountViewModel(model);
            // The header element built by CreateView, exposed as View, is reused as the account
            // view's logo.
            accountViewModel.ProviderLogo = View;
            return accountViewModel;
        }

        /// <summary>
        /// Builds the header strip: the logo, 24 units high, beside the label "Transaktionen", both
        /// vertically centred.
        /// </summary>
        protected override System.Windows.UIElement CreateView()
        {
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;

            panel.Children.Add(new ProviderLogo()
            { 
                Height = 24,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
            });

            panel.Children.Add(new System.Windows.Controls.TextBlock()
            {
                Text = "Transaktionen",
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Margin = new System.Windows.Thickness(5, 0, 5, 0)
            });  

            return panel;
        } 
    }
}
