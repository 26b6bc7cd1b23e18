/*
 * Holds credentials for the live service and converts them into the SOAP security header the
 * service expects. The endpoint comes from the PayPalLiveUri setting.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Live
{
  public sealed class LiveCredentialModel : CredentialModelBase
  {
    /// <summary>
    /// The conversion is implicit, so these credentials can be passed directly wherever a security
    /// header is required.
    /// </summary>
    public static implicit operator CustomSecurityHeaderType(LiveCredentialModel liveCredentials)
    {
      CustomSecurityHeaderType result = new CustomSecurityHeaderType
                                        {
                                          Credentials = new UserIdPasswordType
                                                        {
                                                          Username = liveCredentials.Username,
                                                          Password = liveCredentials.Password
                                                        }
                                        };

      // A non-empty signature is used for authentication; otherwise the username is placed in
      // AuthCert.
      if (!string.IsNullOrEmpty(liveCredentials.Signature))
      {
        result.Credentials.Signature = liveCredentials.Signature;
      }
      else
      {
        result.Credentials.AuthCert = liveCredentials.Username;
      }

      return result;
    }

    public override string SignatureUri
    {
      get { return Properties.Settings.Default.PayPalLiveUri; }
    }
  }
}
