/*
 * Holds login data for the payment service: either username, password and API signature, or a
 * certificate from the current user's personal store whose subject name matches the username. The
 * values live in the base indexer under their property names. Setting Username searches the store,
 * and setting Certificate switches the credential type and clears the signature, so the order of
 * assignments matters. IsAppropriate checks that the data is complete and, on success, writes the
 * username and the signature choice back to the settings and saves them.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal
{
    using Torderel.Unternehmen.PaymentProvider.Common;
    using Torderel.Unternehmen.PaymentProvider.PayPal.Properties;
    using System;
    using System.Security;
    using System.Security.Cryptography.X509Certificates;

    public abstract class CredentialModelBase : CredentialBase, IPayPalCredentials
    {
        #region getrequest
        private X509Store store;

        public abstract string SignatureUri { get; }

        /// <summary>
        /// Username is assigned first, which triggers the certificate search; a certificate found
        /// there clears the signature, so the signature is read from the settings afterwards.
        /// </summary>
        public CredentialModelBase()
        {
            this.Username = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalName;
            this.Signature = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalSignatur;

            // The saved preference for a signature wins even when a matching certificate was
            // found; the type becomes Certificate only without that preference and with a
            // certificate present.
            if (Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalUseSignatur || Certificate == null)
            {
                this.Signature = Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalSignatur;
                this.CredentialType = AuthentificationType.Signatur;
            }
            else
            {
                this.CredentialType = AuthentificationType.Certificate;
            }
        }

        /// <summary>
        /// Opened lazily and read-only, then kept open for all later searches by this instance.
        /// </summary>
        private X509Store Store
        {
            get
            {
                if (this.store == null)
                {
                    this.store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    this.store.Open(OpenFlags.ReadOnly);
                }

                return this.store;
            }

            set
            {
                this.store = value;
            }
        }

        public string Username
        {
            get
            {
                var result = this["Username"];

                if (result != null)
                {
                    return result.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                this["Username"] = value;
                this.NotifyPropertyChangedEvent("Username");
                // Every username change repeats the certificate search and may replace or clear
                // Certificate, which in turn changes CredentialType.
                IsCertificateAvailable();
            }
        }

        public string Password
        {
            get
            {
                var result = this["Password"];

                if (result != null)
                {
                    // The stored value is a SecureString and is converted back to plain text on
                    // each read.
                    return ((SecureString)result).ConvertToUnsecureString();
                }

                return string.Empty;
            }

            set
            {
                this["Password"] = value.ConvertToSecureString();
                this.NotifyPropertyChangedEvent("Password");
            }
        }

        public string Signature
        {
            get
            {
                var result = this["Signature"];

                if (result != null)
                {
                    return result.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                this["Signature"] = value;
                this.NotifyPropertyChangedEvent("Signature");
            }
        }

        public X509Certificate2 Certificate
        {
            get
            {
                var result = this["Certificate"];

                if (result != null)
                {
                    return (X509Certificate2)result;
                }

                return null;
            }

            set
            {
                // Assigning the same value again does nothing. Otherwise a certificate switches to
                // certificate login and empties the signature, and null switches back to signature
                // login.
                if (this.Certificate != value)
                {
                    this["Certificate"] = value;

                    if (value != null)
                    {
                        this.Signature = string.Empty;
                        this.CredentialType = AuthentificationType.Certificate;
                    }
                    else
                    {
                        this.CredentialType = AuthentificationType.Signatur;
                    }

                    this.NotifyPropertyChangedEvent("Certificate");
                }
            }
        }

        public AuthentificationType CredentialType
        {
            get
            {
                var result = this["CredentialType"];

                if (result != null)
                {
                    return (AuthentificationType)result;
                }

                // With no stored type, the credential counts as signature-based.
                return AuthentificationType.Signatur;
            }

            set
            {
                this["CredentialType"] = value;
                this.NotifyPropertyChangedEvent("CredentialType");
            }
        }

        /// <summary>
        /// Username and password must be filled, plus either a non-empty signature with signature
        /// type or a found certificate with certificate type. The certificate search runs only when
        /// the signature branch fails, and it can change CredentialType and Signature before the
        /// type is checked.
        /// </summary>
        public override bool IsAppropriate()
        {
            var test = !String.IsNullOrEmpty(this.Username) &&
                       !String.IsNullOrEmpty(this.Password);

            test = test && ((!String.IsNullOrEmpty(this.Signature) && this.IsSignaturCredential()) ||
                            (this.IsCertificateAvailable() && this.CredentialType == AuthentificationType.Certificate));

            // A successful check also saves the settings: the signature is stored for signature
            // login and emptied otherwise.
            if (test)
            {
                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalName = Username;

                if (this.IsSignaturCredential())
                {
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalSignatur = Signature;
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalUseSignatur = true;
                }
                else
                {
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalSignatur = string.Empty;
                    Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.PayPalUseSignatur = false;
                }

                Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
            }

            return test;
        }

        /// <summary>
        /// Looks for certificates whose subject name contains the username, including ones that are
        /// not currently valid, and takes the first. An empty username finds nothing and sets
        /// Certificate to null. An exception while opening or searching the store returns false.
        /// </summary>
        public bool IsCertificateAvailable()
        {
            try
            {
                X509Certificate2Collection certs = new X509Certificate2Collection();

                if (!String.IsNullOrEmpty(this.Username))
                {
                    certs = Store.Certificates.Find(X509FindType.FindBySubjectName, Username, false);
                }

                if (certs.Count > 0)
                {
                    Certificate = certs[0];
                }
                else
                {
                    Certificate = null;
                }
            }
            catch
            {
                return false;
            }

            return Certificate != null;
        }

        public bool IsSignaturCredential()
        {
            return this.CredentialType == AuthentificationType.Signatur;
        }
        #endregion
    }
}
