using System;
using System.Collections;
using System.Net;
using System.Web.Services.Protocols;

namespace TORDEREL.BEDI
{
	/// <summary>
	/// Caches the HTTP redirections of service urls.
	/// </summary>
	public class HttpRedirectionManager
	{
		private static Hashtable uriRedirections = new Hashtable();

		private HttpRedirectionManager()
		{
		}

		/// <summary>
		/// Gets the redirected url for the given url
		/// </summary>
		/// <param name="uri">url to be checked for redirection</param>
		/// <returns>true iff uri is redirected; uri contains the redirected url; false otherwise</returns>
		public static bool GetHttpRedirection(ref Uri uri)
		{
			string url = uri.AbsoluteUri;
			bool retval = GetHttpRedirectionAsString(ref url);
			if (retval)
			{
				uri = new Uri(url);
			}
			return retval;
		}

		/// <summary>
		/// Gets the redirected url for the given url
		/// </summary>
		/// <param name="url">url to be checked for redirection</param>
		/// <returns>true iff url is redirected; url contains the redirected url; false otherwise</returns>
		private static bool GetHttpRedirectionAsString(ref string url)
		{
			bool retval = false;
			string redirectedUrl = url;

			if (uriRedirections.ContainsKey(url))
			{
				redirectedUrl = (string) uriRedirections[url];
				retval = !url.Equals(redirectedUrl);
			}
			else
			{
				try
				{
					HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
					SetDefaultHttpSettings(request);
					request.AllowAutoRedirect = false;
					request.Timeout = 60000;
					HttpWebResponse response = request.GetResponse() as HttpWebResponse;
					if (response != null && response.StatusCode == HttpStatusCode.TemporaryRedirect)
					{
						redirectedUrl = response.Headers["Location"];
						retval = true;
					}
					if (response != null)
					{
						response.Close();
					}

					uriRedirections[url] = redirectedUrl;
				}
				catch (Exception ex)
				{
					throw new BEDIHttpException("Exception GetHttpRedirectionAsString(): " + ex.Message + ex.InnerException);
				}
			}

			url = redirectedUrl;
			return retval;
		}

		/// <summary>
		/// Setzt die Basis-Parameter für HTTP-Request
		/// </summary>
		/// <param name="httpRequest">Der Web-Service, für den die Settings gelten</param>
		public static void SetDefaultHttpSettings(HttpWebClientProtocol httpRequest)
		{
			httpRequest.Proxy = WebRequest.DefaultWebProxy;
			httpRequest.AllowAutoRedirect = true;
			httpRequest.Timeout = 30000;
			httpRequest.ClientCertificates.Clear();
			System.Security.Cryptography.X509Certificates.X509Certificate cert = new Certifications().Certificate;
			if(cert != null)
			{
				httpRequest.ClientCertificates.Add(cert);
			}
		}

		/// <summary>
		/// Setzt die Basis-Parameter für HTTP-Request
		/// </summary>
		/// <param name="httpRequest">Der Web-Service, für den die Settings gelten</param>
		public static void SetDefaultHttpSettings(HttpWebRequest httpRequest)
		{
			httpRequest.Proxy = WebRequest.DefaultWebProxy;
			httpRequest.AllowAutoRedirect = true;
			httpRequest.Timeout = 30000;
			httpRequest.ClientCertificates.Clear();
			System.Security.Cryptography.X509Certificates.X509Certificate cert = new Certifications().Certificate;
			if(cert != null)
			{
				httpRequest.ClientCertificates.Add(cert);
			}
		}
	}
}
