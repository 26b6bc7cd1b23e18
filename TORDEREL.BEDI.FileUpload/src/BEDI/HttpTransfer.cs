/*
 * Uploads files as multipart form posts and downloads or posts raw data over HTTP, with every
 * request sharing one instance's proxy, cookie collection and client certificate. getInstance
 * builds that single instance from INI values, sets up the proxy and its credentials, and then
 * resolves the upload address. To resolve it, the address is probed with automatic redirects off
 * and https Location headers are followed, up to MAXREDIRECT more hops. The probe repeats on each
 * getInstance call until one probe has received a response. SendFileToBEDI then posts a file with
 * its form fields to the resolved address, retrying on BEDIWebException. Cookies from every
 * response are merged into the shared collection and sent with later requests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using TORDEREL.DMS.Exchange.Base.Logging;


namespace TORDEREL.BEDI
{
    /// <summary>
    /// Used through getInstance only, because the constructor is private; all calls go to one
    /// shared instance.
    /// </summary>
    internal class HttpTransfer
    {
        /// <summary>
        /// Counts retries, not attempts, so the number of send attempts is this value plus one.
        /// With the default 1, a first BEDIWebException raises the counter to 1 and causes a retry;
        /// a second one raises it to 2, and that exception is thrown.
        /// </summary>
        private static int MAX_TRYSENDECOUNTER = 1;
        // Zertifikat vom Zertifizierungspool
        private static Certifications certifications = new Certifications();

        /// <summary>
        /// Reflects only the most recent probe in GetRedirectUri. Every PrepareRequest call runs
        /// such a probe, so downloads and posts also change this value.
        /// </summary>
        public bool RedirectionDone
        {
            get
            {
                return _RedirectionDone;
            }
        }

        private bool invalidateCert = false;
        /// <summary>
        /// When a TrustFailure has set invalidateCert, the next read resets the shared
        /// certification pool before handing out its certificate. The flag is then cleared, so the
        /// reset happens once per failure.
        /// </summary>
        private X509Certificate authenticateCertificate
        {
            get
            {
                if (invalidateCert)
                {
                    certifications.Reset();
                    invalidateCert = false;
                }
                return certifications.Certificate;
            }
        }
        /// <summary>
        /// Replaced by the INI value URL when that value is not empty.
        /// </summary>
        private string TEST_URL = "http://upload.example/ibw/servlet/Upload";

        private ILogger logger = LogManager.GetLogger();
        private static HttpTransfer _httpTransfer = null;

        private Uri       m_HttpUri    = null;
        /// <summary>
        /// Static, and set by every probe: true once any probe gets a response, false when a probe
        /// ends in a WebException. While it is false, each getInstance call probes again.
        /// </summary>
        private static bool m_isUploadUrlConnected = false;
        private int       m_TrySendeCounter = 0;
        /// <summary>
        /// Number of extra probes GetUploadUrl may make after the first redirect; 0 means only the
        /// first Location is taken. A proxy 407 answer sets it to 2.
        /// </summary>
        private int       m_maxRedirect    = 0;
        private bool m_useProxyAuth = false;
        /// <summary>
        /// Passed to the dialog's InitDialog; a 407 answer forces it to true.
        /// </summary>
        private bool m_useNoProxyRegistryAuth = false;
        private int     codePage = 1252;
		private int     iPort = 0;
		/// <summary>
		/// Passed to every MultipartForm; stays 0 unless TIMEOUT is set.
		/// </summary>
		private int     iTimeout = 0;
		private string  sAuthPort  = "";
		private string  sAuthDomain  = "";
		private string  sAuthUser  = "";
		private string  sAuthPasswort  = "";
		private bool	_RedirectionDone = false;
		/// <summary>
		/// Stays null until the first cookie arrives; every add method creates it on demand.
		/// </summary>
		private System.Net.CookieCollection cookieCollection = null;
		/// <summary>
		/// Copied from the process-wide proxy selection after the proxy INI flags are applied, and
		/// replaced when setProxyAuthentifikation builds a proxy from a domain.
		/// </summary>
		private IWebProxy	 proxy   = null;

        #region Konstruktor
		/// <summary>
		/// An empty string from getBediIniString means the key is unset and the default stays.
		/// Numeric keys go through int.Parse, so a non-numeric value makes construction, and thus
		/// getInstance, throw a FormatException.
		/// </summary>
		private HttpTransfer()
		{
			string sAddress = BEDITools.getBediIniString("URL");
			if (!sAddress.Equals(""))
				TEST_URL = sAddress;
			
			string sRedirect = BEDITools.getBediIniString("REDIRECT");
			// The query is appended only when REDIRECT is "false" or missing; any other value
			// leaves the address unchanged.
			if (sRedirect.Equals("false") || sRedirect.Equals(""))
			{
                TEST_URL += "?AUSWERTUNG=FU";
            }

			//---------------- MAX_TRYSENDECOUNTER ---------------------------
			string sMaxTrySendeCounter = BEDITools.getBediIniString("MAX_TRYSENDECOUNTER");
			if (!sMaxTrySendeCounter.Equals(""))
				MAX_TRYSENDECOUNTER = int.Parse(sMaxTrySendeCounter);

			//---------------- MAXREDIRECT ---------------------------
			string sMaxRedirect = BEDITools.getBediIniString("MAXREDIRECT");
			if (!sMaxRedirect.Equals(""))
				m_maxRedirect = int.Parse(sMaxRedirect);

            //---------------- CODEPAGE ---------------------------
            string sCodepage = BEDITools.getBediIniString("CODEPAGE");
            if (!sCodepage.Equals(""))
                codePage = int.Parse(sCodepage);

			//---------------- USEEMPTYPROXY ---------------------------
			string sUseEmptyProxy = BEDITools.getBediIniString("USEEMPTYPROXY");
			// Only whether the value is non-empty counts, not what it says. If both proxy keys are
			// set, USEDEFAULTPROXY wins because it is applied afterwards.
			if (!sUseEmptyProxy.Equals(""))
			{
				GlobalProxySelection.Select = GlobalProxySelection.GetEmptyWebProxy();
			}
			//---------------- USEDEFAULTPROXY ---------------------------
			string sUseDefaultProxy = BEDITools.getBediIniString("USEDEFAULTPROXY");
			if (!sUseDefaultProxy.Equals(""))
			{
				GlobalProxySelection.Select = WebProxy.GetDefaultProxy();
			}
			proxy = GlobalProxySelection.Select;

            //---------------- USEAUTHDIALOG ---------------------------

            string sUseAuthDialog = BEDITools.getBediIniString("USEAUTHDIALOG");
            // Only the exact, case-sensitive text "true" turns on the dialog; the same holds for
            // USENOAUTHREGISTRY below.
            if (sUseAuthDialog.Equals("true"))
                m_useProxyAuth = true;

            string sUseNoAuthRegistry = BEDITools.getBediIniString("USENOAUTHREGISTRY");
            if (sUseNoAuthRegistry.Equals("true"))
                m_useNoProxyRegistryAuth = true;

			//---------------- AUTHDOMAIN,AUTHUSER,AUTHKENNWORT ---------------------------

			string sAuthDomain = BEDITools.getBediIniString("AUTHDOMAIN");
			if (!sAuthDomain.Equals(""))
			{
				this.sAuthDomain  = sAuthDomain;
			}
			//---------------- USER ---------------------------
			string sAuthUser   = BEDITools.getBediIniString("AUTHUSER");
			if (!sAuthUser.Equals(""))
			{
				this.sAuthUser  = sAuthUser;
			}
			//---------------- KENNWORT ---------------------------
			string sAuthPasswort = BEDITools.getBediIniString("AUTHKENNWORT");
			if (!sAuthPasswort.Equals(""))
			{
				this.sAuthPasswort  = sAuthPasswort;
			}
			//---------------- PORT ---------------------------
			string sAuthPort = BEDITools.getBediIniString("PORT");
			// Kept both as a number and as text; the text form feeds the proxy address built in
			// setProxyAuthentifikation.
			if (!sAuthPort.Equals(""))
			{
				iPort = int.Parse(sAuthPort);
				this.sAuthPort  = sAuthPort;
			}

			//---------------- TIMEOUT ---------------------------
			string sTimeout = BEDITools.getBediIniString("TIMEOUT");
			if (!sTimeout.Equals(""))
				iTimeout = int.Parse(sTimeout);
		}

		/// <summary>
		/// Order matters: ConfigProxy runs before the first probe so that the probe already goes
		/// through the configured proxy and credentials. The instance stays cached even if
		/// GetUploadUrl throws, so a later call retries the probe.
		/// </summary>
		public static HttpTransfer getInstance()
		{
			if (_httpTransfer == null)
			{
				_httpTransfer = new HttpTransfer();
				_httpTransfer.ConfigProxy();
			}
			if (!m_isUploadUrlConnected)
				_httpTransfer.GetUploadUrl();
			return _httpTransfer;
		}
        #endregion

        #region CookieVerwaltung
		/// <summary>
		/// Splits on every '=' but uses only the first two parts. "id=42" gives name "id" and value
		/// "42", "a=b=c" gives value "b", and text without '=' gives a cookie with only a name. Any
		/// error while adding, for example an invalid name, is ignored and no cookie is added.
		/// </summary>
		public void AddCookie(string cookieKeyAndValue)
		{
			new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
			try
			{
				System.Net.Cookie	cookie = new Cookie();
				string[]	cookieParts = cookieKeyAndValue.Split(new char[] {'='});
				string		cookieKey = cookieParts[0];
				cookie.Name = cookieKey;
				if (cookieParts.Length > 1)
				{
					string	 cookieValue = cookieParts[1];
					cookie.Value = cookieValue;
				}
				cookie.Version = 0;
				if (cookieCollection == null)
				{
					cookieCollection = new System.Net.CookieCollection();
				}
				// CookieCollection.Add replaces an existing cookie that has the same name, domain
				// and path, so resending a cookie updates its value.
				cookieCollection.Add(cookie);
			}
			catch (Exception)
			{
			}
			System.Security.CodeAccessPermission.RevertAssert();
		}

		public void AddCookie(System.Net.Cookie cookie)
		{
			new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
			try
			{
				if (cookieCollection == null)
				{
					cookieCollection = new System.Net.CookieCollection();
				}
				cookieCollection.Add(cookie);
			}
			catch (Exception)
			{
			}
			System.Security.CodeAccessPermission.RevertAssert();
		}

		/// <summary>
		/// Merges every cookie of a response into the shared collection; the same replace-by-name
		/// rule applies.
		/// </summary>
		public void AddCookieCollection(System.Net.CookieCollection cookies)
		{
			new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
			try
			{
				if (cookieCollection == null)
				{
					cookieCollection = new System.Net.CookieCollection();
				}
				cookieCollection.Add(cookies);
			}
			catch (Exception)
			{
			}
			System.Security.CodeAccessPermission.RevertAssert();
		}
        #endregion

		/// <summary>
		/// 														GetUploadUrl()
		/// ==========================================================================================
		/// Ermitteln der Standard URI
		/// ==========================================================================================
		/// </summary>
		private void GetUploadUrl()
		{
			FileUploadStarter.getLogger().Log("Http-Uri: " + TEST_URL);

			try
			{
				// An address that does not parse as an absolute URI throws here; the exception is
				// logged and rethrown.
				m_HttpUri = new Uri(TEST_URL);
				//	======= REDIRECT ================
				Uri RedirectUri = GetRedirectUri(m_HttpUri);
				// The first probe reports a redirect through the shared flag. Each later probe
				// targets the previous Location and stops when a probe finds no redirect or when
				// m_maxRedirect probes have run. With m_maxRedirect 2: the start address redirects
				// to A; probing A redirects to B; probing B returns B itself, and B becomes the
				// upload address. After a 407 the probe returns the same address with the flag
				// set, so this loop probes it again with the new credentials.
				if (_RedirectionDone)
				{
					int     redirectCounter = 0;
					while(_RedirectionDone && redirectCounter < m_maxRedirect)
					{
						RedirectUri = GetRedirectUri(RedirectUri);
						redirectCounter++;
					}
					// When the limit stops the loop while redirects continue, the last Location is
					// used without being probed.
					m_HttpUri = RedirectUri;
					FileUploadStarter.getLogger().Log("Redirection is done to: " + m_HttpUri.ToString());
				}
				else
				{
					FileUploadStarter.getLogger().Log("Redirection is not yet done! " + m_HttpUri.ToString());
				}
			}
			catch(Exception ex)
			{
				FileUploadStarter.getLogger().Log(LevTypes.Error, "WebException in GetUploadUrl()! " + ex.ToString(),ex);
                // Rethrown so that getInstance fails and the connected flag decides whether the
                // next call probes again.
                throw(ex);
            }
		}

        /// <summary>
        /// Sendet die angegebenen eine Datei zu TORDEREL-BEDI
        /// </summary>
        /// <param name="m_AnwendungsKennung">Anwendungskennung zur Archablage</param>
        /// <param name="m_guid">GUID über alle Belege</param>
        /// <param name="m_file">zu sendende Datei</param>
        /// <param name="m_berater">Berater-Nummer des Kanzleiinhabers</param>
        /// <param name="m_mandant">Mandanten-Nummer des Kanzleiinhabers</param>
        /// <param name="m_AuftragsTyp">Auftrags-Typ zum Beleginhalt</param>
        /// <param name="m_AblageKategorie">Kategorie zur Archablage des Belegpaketes</param>
        /// <param name="m_AblageOrdner">Ordner zur Archablage des Belegpaketes</param>
        /// <param name="m_AblageRegister">Register zur Archablage des Belegpaketes</param>
        /// <param name="belegtyp">Belegtyp der Datei</param>
        /// <param name="bProgressbar"></param>
        /// <param name="m_index">Index des Belegs</param>
        /// <param name="m_count">Anzahl der Belege</param>
        /// <returns>Antwort des Servers</returns>
        public String SendFileToBEDI(String m_AnwendungsKennung, String m_guid, String m_file, String m_berater, String m_mandant, String m_AuftragsTyp,
            String m_AblageKategorie, String m_AblageOrdner, String m_AblageRegister, String belegtyp, bool bProgressbar, int m_index, int m_count)
        {
            int ipos;
            String sResponseXml = "";

            // Requires getInstance to have resolved m_HttpUri; the address is fixed for the whole
            // batch and is not probed again here.
            logger.Log("Http-Uri: " + m_HttpUri.ToString() + "Guid: " + m_guid + ", Datei: " + m_file + ", Ber: " + m_berater + ", Mdt: " + m_mandant);

            try
            {
				MultipartForm form = new MultipartForm(
                    m_HttpUri.AbsoluteUri,
					authenticateCertificate,
					proxy,iTimeout,cookieCollection,bProgressbar);
                
                form.setCodePage(codePage);
                form.setField("BERATER", m_berater);
                form.setField("MANDANT", m_mandant);
                form.setField("ANWENDUNG", "BATCHUPLOAD");
                form.setField("BUILDVERSION", "126");

                //*** Archablage *************************************************
                form.setField("ANWKZ", m_AnwendungsKennung);
                form.setField("Kategoriename", m_AblageKategorie);
                form.setField("Ordnername", m_AblageOrdner);
                form.setField("Registername", m_AblageRegister);
                // Only the last document of a batch sends "1"; for example index 3 of count 3.
                if (m_index == m_count)
                    form.setField("SENDMP0EMAIL", "1");
                else
                    form.setField("SENDMP0EMAIL", "0");

                form.setField("INDEX", String.Format("{0}", 0));
                form.setField("COUNT", String.Format("{0}", 0));
                // **** Index und count erstmal 0, falls das IBW nicht ganz aktuell was ZIP angeht - sonst ist bei Einzeldokumentenupload falscher Index/count !!!

                // Auftragsidentifizierung
                form.setField("ibw_auftrag_typ", m_AuftragsTyp);
                form.setField("ibw_auftrag_guid", m_guid);

                // Extension des Dateinamens - falls .ZIP dann gesonderter Parameter 
                ipos = m_file.LastIndexOf(".");
                if (ipos > 0)
                {
                    ipos++;
                    string extension = "";
                    extension = m_file.Substring(ipos, m_file.Length-ipos);
                    form.setContentType(extension);
                    form.setField("EXTENSION", extension);
                    // Compared in upper case, so "zip", "Zip" and "ZIP" all set the ZIP field.
                    if (extension.ToUpper().Equals("ZIP"))
                    {
                        form.setField("ibw_upload_zip1", "1");
                    }
                }
                // Belegtyp der aktuellen Datei
                if (belegtyp != null)
                {
                    form.setField("BELEGTYP", belegtyp);
                    form.setField("ibw_upload_Belegtyp1", belegtyp);
                }

                // Wiederholversuch gemäss INI-Wert Retry
                m_TrySendeCounter = 0;
                // The form is built once; only sendFile repeats, one second apart. Any exception
                // other than BEDIWebException ends the loop at once.
                while (m_TrySendeCounter <= MAX_TRYSENDECOUNTER)
                {
                    try
                    {
                        form.sendFile(m_file);
                        break;
                    }
                    catch (BEDIWebException ex)
                    {
                        m_TrySendeCounter++;
                        if (m_TrySendeCounter > MAX_TRYSENDECOUNTER)
                            throw (ex);
                        // 1 sec warten
                        System.Threading.Thread.Sleep(1000);

                    }
                    catch (Exception ex)
                    {
                        throw(ex);
                    }

                }
                // Read only after a send has succeeded, since every failure path leaves by an
                // exception.
                sResponseXml = form.ResponseText.ToString();

            }
            catch (Exception ex)
            {
                logger.Log("Exception raised! Source : " + ex.Source + ", Message : " + ex.Message);
                throw(ex);
            }
            return sResponseXml;
        }


        /// <summary>
        /// lädt per http eine ref. Datei 
        /// </summary>
        /// <param name="uri"></param>
        /// <returns>readed file</returns>
        public byte[] GetFileViaHttp(string uri)
        {
            // Runs a redirect probe through PrepareRequest before the real request, so a download
            // also changes the shared redirect flag and may show the proxy dialog. The request
            // uses the default GET method. The body is copied byte for byte from the base stream,
            // so the StreamReader does no decoding.
            new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
            HttpWebResponse webResponse = null;
            byte[] data = null;

            try
            {
                HttpWebRequest webRequest = PrepareRequest(uri);
                webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();

                StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                using (MemoryStream ms = new MemoryStream())
                {
                    sr.BaseStream.CopyTo(ms);
                    data = ms.ToArray();
                }
                webResponse.Close();
            }
            catch (Exception e)
            {
                // On any failure the response, if one exists, is closed, and the error is wrapped
                // in a BEDIHttpException named after this method.
                if (webResponse != null)
                    webResponse.Close();
                throw new BEDIHttpException(e, "GetFileViaHttp");
            }
            System.Security.CodeAccessPermission.RevertAssert();

            return data;
        }

        /// <summary>
        ///  Entferne Header von rückgabe vom 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private byte[] RemoveHeader(byte[] data)
        {
            // Reads the bytes as ASCII, so non-ASCII bytes become '?', and splits at blank lines
            // (CR LF CR LF). The text after the first blank line is returned only when the part
            // before it contains "200 OK". For "HTTP/1.0 200 OK\r\n\r\nbody" the result is the
            // bytes of "body". A status other than OK gives null, and so does any exception, such
            // as a missing blank line leaving no second part.
            new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
            byte[] newData = null;
            try
            {

                string strResponse = System.Text.Encoding.ASCII.GetString(data);
                Regex myR = new Regex("\r\n\r\n");
                string[] headerFields = myR.Split(strResponse);
                Regex myOk = new Regex("200 OK");
                if (myOk.IsMatch(headerFields[0]))
                {
                    string serverResponse = headerFields[1];
                    newData = System.Text.Encoding.ASCII.GetBytes(serverResponse);
                }
            }
            catch (Exception)
            {
            }
            System.Security.CodeAccessPermission.RevertAssert();
            return newData;
        }

        /// <summary>	Sendet daten an Server, im POST-Verfahren
        /// </summary>
        /// <param name="data">File</param>
        /// <param name="uri">URL</param>
        /// <returns>Server-Response</returns>
        public bool SendToServer(byte[] data, string uri)
        {
            // Returns true whenever it returns normally; every failure leaves as an exception.
            // HttpWebRequest.GetResponse itself throws a WebException for error status codes, and
            // that passes out unwrapped.
            new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
            bool bServerResponse = false; // wird auf true gesetzt, wenn "HTTP/1.0 200 OK" gelesen wird.
            HttpWebRequest webRequest=null;

            webRequest = PrepareRequest(uri);
            try
            {
                // ContentLength must be set before GetRequestStream, and it must match the number
                // of bytes written.
                webRequest.ContentLength = data.Length;
                webRequest.Method = "POST";

                System.Net.HttpStatusCode httpStatus;
                System.IO.Stream requestStream = null;
                System.Net.HttpWebResponse webResponse = null;
                try
                {
                    requestStream = webRequest.GetRequestStream();
                    requestStream.Write(data, 0, data.Length);
                    requestStream.Flush();
                    requestStream.Close();
                    webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();
                }
                catch (System.Net.ProtocolViolationException)
                {
                    throw;
                }
                // Cookies set by the post are merged so that later requests send them.
                System.Net.CookieCollection cookies = webResponse.Cookies;
                if (cookies != null)
                {
                    AddCookieCollection(cookies);
                }
                System.IO.Stream HttpresponseStream = webResponse.GetResponseStream();

                httpStatus = webResponse.StatusCode;
                // Any status that is not an error but also not 200, such as 201 or 204, is turned
                // into a BEDIHttpException with the status and its description.
                if (httpStatus != System.Net.HttpStatusCode.OK)
                {
                    string grund = webResponse.StatusDescription;
                    string strerror = "HTTP-Status: " + httpStatus + "\n\rGrund:" + grund;
                    webResponse.Close();
                    throw new BEDIHttpException(strerror);
                }
                byte[] buffer = new byte[4096];


                // The body is read to its end and thrown away; only the success of the full read
                // counts.
                while (HttpresponseStream.Read(buffer, 0, buffer.Length) > 0)
                {
                }
                HttpresponseStream.Close();
                bServerResponse = true;

                
            }
            catch (IOException ioEx)
            {
                throw new BEDIHttpException(ioEx.Message);
            }
            System.Security.CodeAccessPermission.RevertAssert();
            return bServerResponse;

        }


        /// <summary>
        /// Erzeugt HttpWebRequest in der vorkonfigurierten URL
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private HttpWebRequest PrepareRequest(string uri)
        {
            // Probes the address first and builds the real request for the probe's result. A
            // redirect therefore costs one extra request, and only one hop is followed here,
            // whatever m_maxRedirect says.
            new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
            HttpWebRequest webRequest = null;
            try
            {
                Uri serverUri = GetRedirectUri(new Uri(uri));

                webRequest = (HttpWebRequest)WebRequest.Create(serverUri);

				if (proxy != null)
				{
					webRequest.Proxy = proxy;
				}
                // Each request gets a fresh container filled from the shared collection. The
                // cookies are scoped to the resolved address, so they are sent to that host.
                webRequest.CookieContainer = new CookieContainer();
                System.Net.CookieContainer cCon = webRequest.CookieContainer;
                if (cCon == null)
                {
                    cCon = new System.Net.CookieContainer();
                }
                if (cookieCollection != null)
                {
                    cCon.Add(serverUri, cookieCollection);
                }
				// The certificate comes from the pool getter, which may first reset the pool after
				// a TrustFailure.
				if (authenticateCertificate != null)
				{
				    webRequest.ClientCertificates.Add(authenticateCertificate);
				}
            }
            catch (IOException e)
            {
                throw new BEDIHttpException(e, "PrepareRequest()");
            }
            System.Security.CodeAccessPermission.RevertAssert();
            return webRequest;
        }

        /// <summary>
        /// Sucht nach Redirect - bei einem gefundenen http-redirect-statuscode wird
        /// neue angefragte uri ermittelt
        /// </summary>
        /// <param name="myUri"></param>
        /// <returns>Neue unprüfte Redirect URI</returns>
        private Uri GetRedirectUri(Uri myUri)
        {
            // Sends one request with automatic redirects off so that a 3xx answer can be
            // inspected. It returns the Location for an https redirect, and the probed address
            // itself for a redirect to any other scheme or when there is no redirect. The shared
            // redirect flag and connected flag are updated as side effects.
            Uri redirectUri = myUri;

            logger.Log(LevTypes.Information, "Try to redirect with Uri: " + myUri);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(myUri);
            HttpWebResponse webResponse = null;

			bool	redirect = false;

			try
			{
	            // Automatic redirects are off so that the 3xx status and its Location header reach
	            // the switch below instead of being followed.
	            webRequest.AllowAutoRedirect = false;
	            webRequest.PreAuthenticate = false;
	            System.Net.CookieContainer cookieCon = webRequest.CookieContainer;
	            if (proxy != null)
	                webRequest.Proxy = proxy;
	            if (cookieCon == null)
	                webRequest.CookieContainer = cookieCon = new System.Net.CookieContainer();

	            if (cookieCollection != null)
	                cookieCon.Add(redirectUri, cookieCollection);

		        webRequest.ClientCertificates.Clear();
		        webRequest.ClientCertificates.Add(authenticateCertificate);

		        try
		        {

					webResponse =  (HttpWebResponse)webRequest.GetResponse();

		            // Any response at all, redirect or not, counts as connected.
		            m_isUploadUrlConnected = true;
		        }
		        catch (WebException ex)
		        {
		            if (ex.Response != null)
		                ex.Response.Close();
		            // GetResponse reports HTTP error statuses such as 407 as ProtocolError, so
		            // proxy authentication is detected here by the status code in the message
		            // text. Any other protocol or proxy-name error becomes a BEDIHttpException.
		            if ((ex.Status == WebExceptionStatus.ProtocolError) ||
		                 (ex.Status == WebExceptionStatus.ProxyNameResolutionFailure))
		            {
		                logger.Log(LevTypes.Error, "PROXY-Fehler: " + ex.ToString());
		                // Proxy-Auth?
		                if (ex.Message.IndexOf("(407)") > 0)
		                {
		                    // After asking for credentials, the address is returned unchanged with
		                    // the redirect flag set and the hop limit at 2. The loop in
		                    // GetUploadUrl then probes it again with the new proxy settings, and
		                    // the next dialog is initialised with the registry flag set.
		                    showAuthentifikationDialog();
		                    _RedirectionDone = true;
		                    m_maxRedirect = 2;
		                    m_useNoProxyRegistryAuth = true;
		                    // redirect gleich abschicken
		                    return redirectUri;
		                }
                        else
                            throw new BEDIHttpException(ex.Message);
		            }
		            if (ex.Status == WebExceptionStatus.TrustFailure)
		            {
		                // Wandeln auf Common-Name
		                webRequest.ClientCertificates.Clear();
		                // Makes the certificate getter reset the pool, and the same request is
		                // sent once more with the new certificate. If that retry throws, the outer
		                // catch marks the address as not connected.
		                invalidateCert = true;
		                webRequest.ClientCertificates.Add(authenticateCertificate);
		                webResponse =  (HttpWebResponse)webRequest.GetResponse();
		            }
		            else
		                throw ex;
		        }

			}
			catch (WebException ex)
			{
				// Reached by every WebException, including rethrown ones and a failed certificate
				// retry, so getInstance probes again next time.
				m_isUploadUrlConnected = false;
				throw ex;
			}
            System.Net.CookieCollection cookies = webResponse.Cookies;
            if (cookies != null)
            {
                AddCookieCollection(cookies);
            }

            System.Net.HttpStatusCode    httpStatus = webResponse.StatusCode;

            // The codes 301, 302, 303, 304, 306 and 307 count as redirects; 305, 407 and all other
            // codes do not.
            switch (httpStatus)
            {
                case System.Net.HttpStatusCode.MovedPermanently:
                    redirect = true;
                    break;
                case System.Net.HttpStatusCode.Found:
                    redirect = true;
                    break;
                case System.Net.HttpStatusCode.SeeOther:
                    redirect = true;
                    break;
                case System.Net.HttpStatusCode.NotModified:
                    redirect = true;
                    break;
                case System.Net.HttpStatusCode.UseProxy:
                    redirect = false;
                    break;
                case System.Net.HttpStatusCode.Unused:
                    redirect = true;
                    break;
                case System.Net.HttpStatusCode.TemporaryRedirect:
                    redirect = true;
                    break;
                case System.Net.HttpStatusCode.ProxyAuthenticationRequired:
                    showAuthentifikationDialog();
                    redirect = false;
                    break;
                default:
                    redirect = false;
                    break;
            }


            #region redirect

            if (redirect)
            {
                // The Location must be an absolute URI; a relative one makes new Uri throw.
                string goTo = webResponse.GetResponseHeader("Location");
                Uri newUri = new Uri(goTo);
                if (newUri.Scheme == Uri.UriSchemeHttps)
                {
                    redirectUri = newUri;
                    _RedirectionDone = true;
                    logger.Log(LevTypes.Information, "redirect to: " + redirectUri);
                }
                else
                {
                    redirectUri = myUri;
                    logger.Log(LevTypes.Information, "Not Redirected!");
                    _RedirectionDone = false;
                }
            }
            else
            {
                _RedirectionDone = false;
            }

            #endregion

            webResponse.Close();
            return redirectUri;
        }

        /// <summary>
        /// InitDialog receives the current stored values and decides whether the dialog is shown at
        /// all. Unless the dialog reports a cancel, its four text boxes become the new proxy
        /// settings.
        /// </summary>
        private void showAuthentifikationDialog()
        {
            AuthentifikationDialog dlg = new AuthentifikationDialog();

            bool zeigeDialog = dlg.InitDialog(m_useNoProxyRegistryAuth, sAuthUser, sAuthPasswort, sAuthDomain, sAuthPort);
            if (zeigeDialog)
            {
                dlg.ShowDialog();
            }

            if (!dlg.m_bUserCancel)
            {
                setProxyAuthentifikation(dlg.txtUser.Text, dlg.txtKennwort.Text, dlg.txtDomain.Text, dlg.txtPort.Text);
            }
        }


        /// <summary>
        /// Setzt Proxy/User-Einstellungen auf Werte, die aus Registry kommen
        /// </summary>
        private void ConfigProxy()
        {
            // Uses the dialog when USEAUTHDIALOG is "true", and the INI values otherwise. A
            // failure is only logged, so construction goes on with the proxy already selected.
            new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
            try
            {
                if (m_useProxyAuth)
                    showAuthentifikationDialog();
                else
                    setProxyAuthentifikation(sAuthUser, sAuthPasswort, sAuthDomain, sAuthPort);
                
            }
            catch (Exception ex)
            {
                logger.Log(LevTypes.Error, "ConfigProxy-Exception!" + ex.Message, ex);
            }
            System.Security.CodeAccessPermission.RevertAssert();
        }

        /// <summary>
        /// The values are stored first so that later dialogs start with them, even when building
        /// the proxy fails.
        /// </summary>
        private void setProxyAuthentifikation(string user, string kennwort, string domain, string port)
        {
            sAuthUser = user;
            sAuthPasswort = kennwort;
            sAuthDomain = domain;
            sAuthPort = port;

            try
            {
                if (sAuthDomain.Length > 0)
                {
                    int iPort = 80;
                    if (sAuthPort.Length > 0)
                    {
                        try
                        {
                            iPort = int.Parse(sAuthPort);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    string sDomain = null;
                    if (sAuthDomain.StartsWith("http://"))
                        sDomain = sAuthDomain + ":" + iPort;
                    else
                        sDomain = "http://" + sAuthDomain + ":" + iPort;

                    proxy = new WebProxy(new Uri(sDomain));
                    GlobalProxySelection.Select = proxy;
                    logger.Log(LevTypes.General, "setProxyAuthentifikation-> Proxy setzen -> User: " + sAuthUser + ", Domain: " + sAuthDomain + ", Port: " + sAuthPort);
                }


                NetworkCredential nc = null;
                // Credentials are set when a user or a password is given. They go onto the current
                // proxy, which is the one just built or else the one chosen in the constructor,
                // and that proxy is again made the process-wide default.
                if ((sAuthUser.Length > 0) || (sAuthPasswort.Length > 0))
                {
                    nc = new NetworkCredential(sAuthUser, sAuthPasswort);
                    logger.Log(LevTypes.Information, "setProxyAuthentifikation-> User/Passwort setzen -> User: " + sAuthUser);
                    proxy.Credentials = nc;
                    GlobalProxySelection.Select = proxy;
                }


            }
            catch (Exception)
            {
                sAuthUser = user;
                sAuthPasswort = kennwort;
                sAuthDomain = domain;
                sAuthPort = port;
                // Reached when the proxy address or the credentials cannot be applied, for example
                // an invalid URI; the proxy chosen before stays in use.
                logger.Log(LevTypes.Debug, "setProxyAuthentifikation-Errror-> DefaultProxy wird genommen! User: " + sAuthUser + ", Domain: " + sAuthDomain + ", Port: " + sAuthPort);
            }
        }
        
    }
}
