/*
 * Keeps the control's PasswordBox and the Password of a CredentialsViewModel data context in step
 * in both directions. It also records that a password edit event happened. The box is filled and
 * the handler attached only once the data context is a CredentialsViewModel.
 */
using System.Windows.Controls;
using System;
using System.Windows;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    public partial class PasswordControl : UserControl
    {
        private CredentialsViewModel ViewModel { get; set;}
        private System.ComponentModel.PropertyChangedEventHandler viewModelChanged;
        /// <summary>
        /// Set on every PasswordChanged event and never reset.
        /// </summary>
        public bool UserChangedPasswort = false;

        public PasswordControl()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Writes only when the values differ, so a value echoed back from the view model is
            // not stored a second time.
            if (ViewModel != null && ViewModel.Password != pswBox.Password)
            {
                ViewModel.Password = pswBox.Password;
            }

            UserChangedPasswort = true;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler of the previous view model is removed, so handlers do not stack.
            if (e.OldValue is CredentialsViewModel)
                ((CredentialsViewModel)e.OldValue).PropertyChanged -= viewModelChanged;

            if (this.DataContext == null)
            {
                return;
            }

            ViewModel = this.DataContext as CredentialsViewModel;
            
            if (ViewModel == null)
            {
                return;
            }

            pswBox.Password = ViewModel.Password;

            // A handler is attached to the view model set as data context. It matches the
            // property name ignoring case, then copies the password into the box only if the two
            // differ ordinally.
            ViewModel.PropertyChanged += viewModelChanged = (propertyChangedSender, propertyChangedEventargs) =>
            {
                if (
                    propertyChangedEventargs.PropertyName.Equals("Password", StringComparison.InvariantCultureIgnoreCase) && 
                    !pswBox.Password.Equals(ViewModel.Password, StringComparison.InvariantCulture))
                {
                    pswBox.Password = ViewModel.Password;
                }
            };
        }
    }
}
