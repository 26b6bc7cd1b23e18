/*
 * Finds out whether the system's default proxy asks for credentials on the way to a destination.
 * The providers read the result when they build their bindings.
 */
using System;
using System.Net;

namespace Torderel.Unternehmen.PaymentProvider.Common
{
public static class ProxyCredentialHelper
{
    public enum ProxyNeedCredentials
    {
        Unknown,
        No,
        Yes
    }

    /// <summary>
    /// Unknown until TryDestination has run.
    /// </summary>
    public static ProxyNeedCredentials ProxyCredentialsNeeded { get; private set; }

    /// <summary>
    /// Without a proxy for the destination nothing is sent and the answer is No. Otherwise one HEAD
    /// request goes through the proxy without credentials: a 407 answer gives Yes, any other answer
    /// No, and no answer at all Unknown.
    /// </summary>
    public static void TryDestination(Uri destination)
    {
        var proxy = WebRequest.DefaultWebProxy;

        if (proxy == null || proxy.IsBypassed(destination))
        {
            ProxyCredentialsNeeded = ProxyNeedCredentials.No;
            return;
        }

        try
        {
            var request = (HttpWebRequest)WebRequest.Create(destination);
            request.Method = "HEAD";
            request.Proxy = proxy;
            request.Timeout = 10000;

            using (request.GetResponse())
            {
            }

            ProxyCredentialsNeeded = ProxyNeedCredentials.No;
        }
        catch (WebException ex)
        {
            var response = ex.Response as HttpWebResponse;

            if (response == null)
            {
                ProxyCredentialsNeeded = ProxyNeedCredentials.Unknown;
            }
            else
            {
                ProxyCredentialsNeeded = response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired ? ProxyNeedCredentials.Yes : ProxyNeedCredentials.No;
                response.Close();
            }
        }
    }
}
}
