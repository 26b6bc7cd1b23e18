/*
 * Exposes a credential model's user name, password, signature and certificate to the view and
 * keeps the view in step with it. The constructor casts the given credentials to
 * CredentialModelBase, so any other implementation fails with an InvalidCastException. It then
 * subscribes to the model's PropertyChanged and forwards each change under the same name, except
 * that a CredentialType change is forwarded as the four properties that depend on the type and a
 * Certificate change as CertificateName. After every model change Appropriate is recomputed from
 * the model.
 */
using System.Windows;
using Torderel.Unternehmen.PaymentProvider.Common;

namespace Torderel.Unternehmen.PaymentProvider.PayPal.Wpf
{
    internal class CredentialsViewModel : NotifyPropertyChangedBase
    {
        protected CredentialModelBase Model { get; set; }

        public CredentialsViewModel(ICredentials credentials)
        {
            Model = (CredentialModelBase)credentials;
            // Computed once here because the handler below only runs on later changes.
            Appropriate = Model.IsAppropriate();
            Model.PropertyChanged += (sender, e) =>
                {
                    switch (e.PropertyName)
                    {
                        case "CredentialType":
                            NotifyPropertyChangedEvent("SignaturVisibility");
                            NotifyPropertyChangedEvent("SignaturUsibility");
                            NotifyPropertyChangedEvent("CertificateVisibility");
                            NotifyPropertyChangedEvent("CertificateName");
                            break;
                        case "Certificate":
                            NotifyPropertyChangedEvent("CertificateName");
                            break;
                        default:
                             NotifyPropertyChangedEvent(e.PropertyName);
                            break;
                    }
                    Appropriate = Model.IsAppropriate();
                };

        }


        public string Username
        {
            get
            {
                return (Model.Username);
            }
            set
            {
                Model.Username = value;
            }
        }

        public string Password
        {
            get
            {
                return (Model.Password);
            }
            set
            {
                Model.Password = value;
            }
        }




        /// <summary>
        /// Hidden keeps the signature row's space in the layout, while CertificateVisibility
        /// collapses its row entirely.
        /// </summary>
        public Visibility SignaturVisibility
        {
            get
            {
                if (Model.CredentialType == AuthentificationType.Signatur)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public bool SignaturUsibility
        {
            get
            {
                return Model.CredentialType == AuthentificationType.Signatur;

            }
        }

        public string Signature
        {
            get
            {
                return (Model.Signature);
            }
            set
            {
                Model.Signature = value;

            }
        }

        public Visibility CertificateVisibility
        {
            get
            {
                if (Model.CredentialType == AuthentificationType.Certificate)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public string CertificateName
        {
            get
            {
                // Empty unless a certificate is set and the type is Certificate, so a certificate
                // left over from a type switch is not shown.
                return Model.Certificate == null || Model.CredentialType != AuthentificationType.Certificate ? string.Empty : Model.Certificate.Subject;
            }

        }

        public string SignatureUri
        {
            get
            {
                return (Model.SignatureUri);
            }
        }

        public bool Appropriate
        {
            get
            {
                return appropriate;
            }
            // Notifies only when the value actually flips, so recomputing after every model change
            // stays quiet.
            protected set
            {
                if (appropriate != value)
                {
                    appropriate = value;
                    NotifyPropertyChangedEvent("Appropriate");

                }
            }
        }
        bool appropriate;
    }
}
