/*
 * Holds credentials for the sandbox service and converts them into the sandbox SOAP security
 * header. The signature page comes from the PayPalSandboxUri setting.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Sandbox
{
  public sealed class SandboxCredentialModel : CredentialModelBase
  {
    /// <summary>
    /// A non-empty signature is used for authentication; otherwise the username is placed in
    /// AuthCert.
    /// </summary>
    public static implicit operator CustomSecurityHeaderType(SandboxCredentialModel sandboxCredentials)
    {
      CustomSecurityHeaderType result = new CustomSecurityHeaderType
                                        {
                                          Credentials = new UserIdPasswordType
                                                        {
                                                          Username = sandboxCredentials.Username,
                                                          Password = sandboxCredentials.Password
                                                        }
                                        };

      if (!string.IsNullOrEmpty(sandboxCredentials.Signature))
      {
        result.Credentials.Signature = sandboxCredentials.Signature;
      }
      else
      {
        result.Credentials.AuthCert = sandboxCredentials.Username;
      }

      return result;
    }

    public override string SignatureUri
    {
      get { return Properties.Settings.Default.PayPalSandboxUri; }
    }
  }
}
