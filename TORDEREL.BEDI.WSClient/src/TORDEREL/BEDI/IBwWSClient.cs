/*
 * Wraps the generated SOAP proxy IbwWSServiceImpService so that callers get either the service's
 * answer or a BEDIHttpException. Each public method first calls Init, which sets up the proxy once
 * per instance: it takes the address from the BediWSUrl appSetting or the fixed default, follows a
 * cached temporary redirect via HttpRedirectionManager, and applies proxy, timeout and
 * client-certificate settings. The method then forwards its arguments to the matching proxy call.
 * On HTTP 407 it retries once with the stored credentials. SOAP faults coded BelegWSException go
 * through handleWSException, and other failures are wrapped in BEDIHttpException.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Web;
using System.Configuration;
using TORDEREL.BEDI.Logging;
using BEDI.BWS;

namespace TORDEREL.BEDI
{
	/// <summary>
	/// Kapselung der IeWSService-Webservice-Proxy-Klassen
	/// </summary>
	public class IBwWSClient
	{
		/// <summary>
		/// Credentials for the single retry after an HTTP 407. This class only ever assigns the
		/// empty string to them, and it clears them again whenever that retry fails.
		/// </summary>
		private string User = "";
		private string Password = "";
		/// <summary>
		/// Stays null until Init has run, so every public method calls Init before touching it,
		/// inside its try block; a failing Init is therefore wrapped like any other error.
		/// </summary>
		private IbwWSServiceImpService ws;
		/// <summary>
		/// Set only as the last step of Init. If the redirection lookup throws, the flag stays
		/// false and the next call creates a new proxy and repeats the whole setup.
		/// </summary>
		private bool isInit = false;

		/// <summary>
		/// Programm-Schnittstelle der WS-Proxys initalisieren
		/// </summary>
		public void Init()
		{
			if (isInit)
			{
				return;
			}

			// Adresse des Webservice: appSettings-Schlüssel "BediWSUrl", sonst die feste Adresse
			Uri uri = new Uri(ConfigurationManager.AppSettings["BediWSUrl"] ?? "http://www.secure.example/ibwWS2/services/IbwWSService");

			ws = new IbwWSServiceImpService();
			// HttpRedirectionManager probes this url once with automatic redirects off and caches
			// the answer per url string. uri is replaced only when the probe got 307 Temporary
			// Redirect, and the boolean result is not needed because uri already holds the final
			// address.
			HttpRedirectionManager.GetHttpRedirection(ref uri);
			ws.Url = uri.AbsoluteUri;
			LogFile.getLogger().Log(ws.Url);
			// Runs after Url is set: system default proxy, automatic redirects on, a 30-second
			// timeout, and a client certificate from Certifications, if one exists, in place of
			// any earlier ones.
			HttpRedirectionManager.SetDefaultHttpSettings(ws);
			isInit = true;
		}

		///-------------------------------------------------------------------------------------------
		/// Abfragen der Schnittstelle
		///-------------------------------------------------------------------------------------------

		/// <summary>
		/// Abfrage der Mandanten mit Belegen
		/// </summary>
		/// <returns>Feld mit TOBelegMandant</returns>
		public TOBelegMandant[] getBelegMandanten() 
		{
			try
			{
				Init();
				// Only this query logs the target url before calling the service.
				LogFile.getLogger().Log(ws.Url + "--> getBelegMandanten()");
				return ws.getBelegMandanten();
			}
			catch (HttpException e) 
			{
				// A 407 Proxy Authentication Required gets exactly one retry. Exceptions from that
				// retry are thrown inside a catch block, so the sibling catch clauses never see
				// them and they leave the method unwrapped.
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							// Here the credentials go on the proxy object ws itself. The other
							// methods set them on ws.Proxy instead.
							ws.Credentials = new NetworkCredential(User, Password);
						}
						return ws.getBelegMandanten();
					}
					catch (Exception ex) 
					{
						// Clearing happens before rethrowing, so any later 407 retry on this
						// instance is made with empty credentials.
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				// The detail of a BelegWSException fault is read as 'code,text'. handleWSException
				// throws in every case except a numeric code of 0; then control falls through to
				// the method's trailing return.
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("Exception: " + e.Message);
			}
			// Reached only after a BelegWSException fault whose code parsed to 0.
			return null;
		}

		/// <summary>
		/// Abfrage der Belegtypen
		/// </summary>
		/// <param name="berater">BeraterNr</param>
		/// <param name="mandant">MandantenNr</param>
		/// <returns>Belegtypen des Mandanten</returns>
		public string[] getBelegTypen(string berater, string mandant)
		{
			try 
			{
				Init();
				return ws.getBelegTypen(berater, mandant);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						return ws.getBelegTypen(berater, mandant);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}   
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				// From here on, the catch-all prefixes the message with RemoteException: instead
				// of Exception:.
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Abfrage der Belegtypen
		/// </summary>
		/// <param name="berater">BeraterNr</param>
		/// <param name="mandant">MandantenNr</param>
		/// <returns>Belegtypen des Mandanten</returns>
		public TOBelegtyp[] getTOBelegTypen(string berater, string mandant)
		{
			try 
			{
				Init();
				// Same retry and fault handling as getBelegTypen; only the proxy method and the
				// element type of the result differ.
				return ws.getTOBelegTypen(berater, mandant);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						return ws.getTOBelegTypen(berater, mandant);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}   
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Abfrage der nicht vorhandenen guids
		/// </summary>
		/// <param name="berater">BeraterNr</param>
		/// <param name="mandant">MandantenNr</param>
		/// <param name="guids">Tabelle der Belege-Guids, deren Existenz zu prüfen ist</param>
		/// <returns>Feld nicht vorhandener GUIDs</returns>
		public string[] getNichtvorhandeneBelegIds(string berater, string mandant, string[] guids)
		{
			string[] result = null;
			try 
			{
				Init();
				result = ws.getNichtvorhandeneBelegIds(berater, mandant, guids);
				// The service marks "no missing ids" with a one-element array holding an empty
				// string, which becomes null. If the service returns null itself, result.Length
				// throws NullReferenceException, and the last catch wraps it in BEDIHttpException.
				if (result.Length == 1 && result[0] == "") 
				{
					return null;
				}
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						// The retry returns the raw array, so the empty-string marker is not
						// turned into null on this path.
						return ws.getNichtvorhandeneBelegIds(berater, mandant, guids);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}   
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			// Also null when a code-0 fault arrived, because the throwing proxy call never
			// assigned result.
			return result;
		}
		///-------------------------------------------------------------------------------------------
		/// Abfragen des Change-Pools
		///-------------------------------------------------------------------------------------------


		/// <summary>
		/// Import-Protokoll abfragen
		/// </summary>
		/// <param name="berater">BeraterNr des Belegs</param>
		/// <param name="mandant">MandantenNr des Belegs</param>
		/// <param name="sAuftragsID">AuftragsID der Verarbeitung</param>
		/// <param name="bProtokollSaetzeJN">Import-Protokolldatei mit Einzelsätzen</param>
		/// <returns>Import-Protokoll</returns>
		public TOImportProtokoll getImportProtokoll(string berater, string mandant, string sAuftragsID, bool bProtokollSaetzeJN)
		{
			TOImportProtokoll result = null;
			try 
			{
				Init();
				// No empty-result check here; the protocol object is returned exactly as received,
				// including null.
				result = ws.getImportProtokoll(berater, mandant, sAuftragsID, bProtokollSaetzeJN);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						return ws.getImportProtokoll(berater, mandant, sAuftragsID, bProtokollSaetzeJN);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return result;
		}

		/// <summary>
		/// Prüfen ob ein Beleg in beLinked gebucht wurde.
		/// </summary>
		/// <param name="berater">BeraterNr des Belegs</param>
		/// <param name="mandant">MandantenNr des Belegs</param>
		/// <param name="guids">Tabelle der Belege-Guids, die auf Gebucht-Merkmal zu prüfen sind</param>
		/// <returns>Ergebnis: gebucht						= Belege in beLinked gebucht</returns>
		public TOWSPruefErgebnis checkGebuchteBelege(string berater, string mandant, string[] guids)
		{
			TOWSPruefErgebnis result = null;
			try 
			{
				Init();
				result = ws.checkGebuchteBelege(berater, mandant, guids);
				// Empty gebuchteGuids and ungebuchteGuids together are reported as null. A null
				// result or a null list throws NullReferenceException, which becomes
				// BEDIHttpException.
				if (result.gebuchteGuids.Length == 0 && result.ungebuchteGuids.Length == 0) 
				{
					return null;
				}
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						// The retry result skips the empty-list check above.
						return ws.checkGebuchteBelege(berater, mandant, guids);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return result;
		}

		/// <summary>
		/// Lesen der Belegstatus-Info (gebucht, Bearbeitungshinweis) für eine Tabelle von Belege-Guids
		/// </summary>
		/// <param name="berater">BeraterNr des Belegs</param>
		/// <param name="mandant">MandantenNr des Belegs</param>
		/// <param name="guids">Tabelle der Belege-Guids deren Info geholt wird</param>
		/// <returns>Ergebnis: Tabelle mit Belegstatus-Info														
		///						guid						= Guid des Belegs
		///						blgGebuchtJN				= Beleg in beLinked gebucht
		///						belegBearbeitungshinweis	= Belegbearbeitungshinweis</returns>
		public TOWSBeleg[] getBelegInfo(string berater, string mandant, string[] guids)
		{
			TOWSBeleg[] result = null;
			try 
			{
				Init();
				result = ws.getBeleg(berater, mandant, guids);
				// A one-element array holding null is the service's empty answer and becomes null.
				// A longer array with null entries is returned unchanged.
				if (result.Length == 1 && result[0] == null) 
				{
					return null;
				}
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						return ws.getBeleg(berater, mandant, guids);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return result;
		}


		/// <summary>
		/// Setzt die Belegstatus-Info (Beleg-Bearbeitungshinweis) für eine Tabelle von Belege-Guids
		/// </summary>
		/// <param name="berater">BeraterNr des Belegs</param>
		/// <param name="mandant">MandantenNr des Belegs</param>
		/// <param name="toBelege">Belege-Info für einen Beleg (guid, Hinweis)</param>
		///						guid						= Guid des Belegs
		///						belegBearbeitungshinweis	= Belegbearbeitungshinweis
		/// <returns>wahr, falls der Änderung-Auftrag erfolgreich übergeben wurde</returns>
		public bool setBelegInfo(string berater, string mandant, TOWSBeleg[] toBelege)
		{
			bool result = false;
			try 
			{
				Init();
				// result starts as false, so a code-0 fault makes the method report false.
				result = ws.setBeleg(berater, mandant, toBelege);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						// Unlike the query methods, the retry assigns result rather than
						// returning, and execution continues to the final return.
						result = ws.setBeleg(berater, mandant, toBelege);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return result;
		}

		/// <summary>
		/// Abfrage der Aufbewahrungsorte
		/// </summary>
		/// <param name="berater">BeraterNr</param>
		/// <param name="mandant">MandantenNr</param>
		/// <returns>Aufbewahrungsorte des Mandanten</returns>
		public TOWSAblagestruktur[] getAblageStruktur(string berater, string mandant)
		{
			try 
			{
				Init();
				// The array comes straight from the proxy, with no mapping of empty answers.
				return ws.getAblageStruktur(berater, mandant);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						return ws.getAblageStruktur(berater, mandant);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Abfrage der dll-Versionen 
		/// </summary>
		/// <param name="dllName">Feld der dll-Namen</param>
		/// <returns>Feld der dll-Versionsnummern, entsprechend den dll-Namen, mittels SetupDLLVersion holbar</returns>
		public string[] getDllVersion(string[] dllName)
		{
			try 
			{
				Init();
				// The returned array is passed through unchanged, so its pairing with the names in
				// dllName depends on the service.
				return ws.getDllVersion(dllName);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						return ws.getDllVersion(dllName);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Abfrage der dll-Versionen 
		/// </summary>
		/// <param name="dllName">Name der dll-Name</param>
		/// <param name="versionID">Version die geprüft wird</param>
		/// <returns>true oder falls falsch wird eine Exception zurückgegeben</returns>
		public bool checkDllVersion(string dllName, string versionID)
		{
			try 
			{
				Init();
				// The service's boolean is returned directly, and any service-side error arrives
				// as an exception.
				return ws.checkDllVersion(dllName, versionID);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						return ws.checkDllVersion(dllName, versionID);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			// Reached only through a BelegWSException fault with code 0, so such a fault reads as
			// a passed check.
			return true;
		}

		/// <summary>
		/// Die Rechteübergabeklasse verwalten
		/// </summary>
		/// <returns>Klasse Rechteinfo (TORechteInfo)</returns>
		/// 
		public TORechteInfo rechteInfoAbfragen(string berater, string mandant, int atomId)
		{

			TORechteInfo result = null;
			try 
			{
				Init();
				// atomId is passed through unchanged. Like setBelegInfo, the retry below assigns
				// result instead of returning.
				result = ws.rechteInfoAbfragen(berater, mandant, atomId);
			}
			catch (HttpException e) 
			{
				if (e.GetHttpCode() == (int) HttpStatusCode.ProxyAuthenticationRequired) 
				{
					try 
					{
						if (ws.Proxy != null) 
						{
							ws.Proxy.Credentials = new NetworkCredential(User, Password);
						}
						result = ws.rechteInfoAbfragen(berater, mandant, atomId);
					}
					catch (Exception ex) 
					{
						User = "";
						Password = "";
						throw ex;
					}   
				} 
				else 
				{
					throw new BEDIHttpException("Exception: " + e.Message);
				}
			}
			catch (SoapException e)
			{
				if (e.Code.Name.Equals("BelegWSException")) 
				{
					handleWSException(e.Detail.InnerText);
				}
				else 
				{
					throw new BEDIHttpException(e.Message);
				}
			}
			catch (Exception e) 
			{
				throw new BEDIHttpException("RemoteException: " + e.Message);
			}
			// null if a code-0 fault arrived before the proxy call returned.
			return result;
		}

		/// <summary>
		/// Turns a BelegWSException detail text into a BEDIHttpException, or returns normally when
		/// the leading code is 0. Example: for "42,text", pos is 2, the code parses to 42, and the
		/// message becomes "text Fehlercode: 42". For "0,text", nothing is thrown and the caller
		/// continues to its fallback return.
		/// </summary>
		private void handleWSException(string errText)
		{
			try 
			{
				// A null errText throws NullReferenceException here. The last catch turns it into
				// a BEDIHttpException with a null message.
				int pos = errText.IndexOf(",");
				// A pos of -1 (no comma) or 0 (text starting with a comma) leads to the else
				// branch, which throws the whole text.
				if (pos > 0)
				{
					// Int32.Parse allows surrounding whitespace and a sign. A prefix such as "abc"
					// throws FormatException and one beyond the int range throws
					// OverflowException. The last catch handles both and replaces them with a
					// BEDIHttpException carrying the full text.
					int fehlerCode = Int32.Parse(errText.Substring(0, pos));
					if (fehlerCode != 0)
					{
						// The first catch below lets this exception pass unchanged, so the
						// catch-all does not wrap it again. The BEDIHttpException constructor logs
						// its message, so each failure is logged once here.
						throw new BEDIHttpException(errText.Substring(pos + 1) + " Fehlercode: " + fehlerCode);
					}
				}
				else
				{
					// The text holds no usable code, so the complete detail becomes the message.
					throw new BEDIHttpException(errText);
				}
			} 
			catch(BEDIHttpException ex)
			{
				// throw 'regulär' Gefangene weiter
				throw ex;
			}
			catch(Exception)
			{
				// Fehler bei Parse (Ausnahme 1105) - oder Bestätigung einfach durchschleusen
				throw new BEDIHttpException(errText);
			}
		}
	}
}
