/*
 * Reads the user authentication certificate from the smart card through ScFunction, caches it in a
 * static field shared by all instances, and takes the card's serial number from the certificate's
 * subject name. Reset clears the cache, so the next access reads the card again. CheckPin asks
 * ScFunction to cache the PIN. Read and PIN failures are rethrown as CryptographicException with
 * the IoNoCertificate text.
 */
namespace TORDEREL.BEDI
{
	using System;
	using System.Security.Cryptography.X509Certificates;

	/// <summary>
	/// Clientzertifikat und -daten
	/// </summary>
	internal class Certifications
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public Certifications()
		{
		}

		/// <summary>
		/// Zertifikat-Cache leeren
		/// </summary>
		public void Reset()
		{
			lock(this)
			{
				theX509Certificate = null;
			}
		}

		private static X509Certificate theX509Certificate;

		/// <summary>
		/// Clientzertifikat holen
		/// </summary>
		public System.Security.Cryptography.X509Certificates.X509Certificate Certificate
		{
			get
			{
				if (theX509Certificate == null)
				{
                    theX509Certificate = CreateCertificate();
				}
				return theX509Certificate;
			}
		}


        private static X509Certificate CreateCertificate()
        {
            try
            {
                byte[] cert = null;
                // The certificate bytes come back through the out parameter, read without a
                // password.
                ScFunction.ScFunctionUse.ReadCertificates(ScFunction.CertificateHierarchies.UserAuth,
                                                     ScFunction.CertificateTypes.None,
                                                     ScFunction.CertificateStructVersions.SignaturVersionEgal,
                                                     false, // no password needed
                                                     null,
                                                     out cert);
                return new X509Certificate(cert);
            }
            catch (Exception e)
            {
                // Any failure, from the card read or from building the certificate, is wrapped
                // with the cause kept as inner exception.
                throw new System.Security.Cryptography.CryptographicException(MessageIDs.IoNoCertificate, e);
            }
        }

		/// <summary>
		/// Seriennummer der SmartcardID (aus Clientzertifikatsinfos holen)
		/// </summary>
		public static String getSmartcardID()
		{
			String result = null;

			// Zertifikat holen, falls es noch nicht holt wurde
			if (theX509Certificate == null)
			{
                theX509Certificate = CreateCertificate();
			}

			// Clientzertifikatsinfos holen
			String certName = theX509Certificate.GetName();

			// gegebenenfalls Smartcard-ID holen
			int serialNumberIndex = certName.IndexOf("SERIALNUMBER");
			// IndexOf gives -1 when the key is absent, and a match at position 0 is also skipped,
			// so the result stays null then.
			if (serialNumberIndex > 0)
			{
				// Skips the 12-character key plus one separator character and takes 20 characters;
				// a match at 30 yields characters 43 to 62.
				result = certName.Substring(serialNumberIndex + 13, 20);
			}

			return result;
		}

        /// <summary>
        /// Pin abfragen
        /// </summary>
        public static void CheckPin()
        {
            try
            {
                int res = ScFunction.ScFunctionUse.SetPinInCache();
                // Any nonzero return code counts as failure.
                if (res != 0)
                {
                    throw new System.Security.Cryptography.CryptographicException(MessageIDs.IoNoCertificate);
                }
            }
            catch (Exception e)
            {
                // Also catches the exception thrown just above, so it arrives wrapped a second
                // time.
                throw new System.Security.Cryptography.CryptographicException(MessageIDs.IoNoCertificate, e);
            }
        }
	}
}
