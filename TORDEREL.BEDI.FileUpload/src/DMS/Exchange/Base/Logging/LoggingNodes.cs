/*
 * Finds a logging XML file once and hands out loggers according to it. The static constructor
 * looks for the file in the component's log path, then its config path, then its program path, and
 * caches the parsed document. GetLogger picks the Domain element by name, falling back to the
 * default domain, and reads Level and Writer from it. It returns a cached FileWriter per domain,
 * or a SimpleLogger when there is no file, no domain, a level of 0, a DebugTrace or EventLog
 * writer, or any error.
 */
using System;
namespace TORDEREL.DMS.Exchange.Base.Logging
{
	/// <summary>
	/// Element names searched for inside a Domain element.
	/// </summary>
	public class Nodes
	{
		public Nodes(){}
		public static readonly string Level       = "Level";
		public static readonly string ExactLevelMatch = "ExactLevelMatch";
		public static readonly string Writer      = "Writer";
	}
	
	/// <summary>
	/// Managed den LogManager
	/// </summary>
	public class LogManager
	{
        /// <summary>
        /// The name searched for in each of the three folders; the first folder that has it wins.
        /// </summary>
        private const string ConfigFileName = "TORDEREL.BEDI.Log.xml";
        private const string DefaultDomain  = "TORDEREL.BEDI.Upload";
        private static string m_sConfigFile;
        private static System.Xml.XmlDocument m_XmlConfigCache;
        private static System.Collections.Hashtable m_hashDebugWriters;
		private static System.Collections.Hashtable m_hashFileWriters;
		private static System.Collections.Hashtable m_hashEventLogWriters;

		//verhindern dass CLR den Konstruktor generiert
		private LogManager()	
		{
		}

		/// <summary>
		/// Any exception here is ignored. If the file exists but Load fails, the file name stays
		/// set while the document has no content, so GetLogger finds no domain and returns a
		/// SimpleLogger.
		/// </summary>
		static LogManager()
		{
            m_sConfigFile = null;
			m_XmlConfigCache  = null;
			m_hashDebugWriters = null;
			m_hashFileWriters = null;
			m_hashEventLogWriters = null;
			try
			{
                m_hashDebugWriters = new System.Collections.Hashtable();
				m_hashFileWriters = new System.Collections.Hashtable();
				m_hashEventLogWriters = new System.Collections.Hashtable();
				string sPathFilename = System.IO.Path.Combine(TORDEREL.BEDI.MyComponent.Instance.LogPath,ConfigFileName);
				if (System.IO.File.Exists(sPathFilename))
				{
					m_sConfigFile = sPathFilename;
				}
				else
				{
					sPathFilename = System.IO.Path.Combine(TORDEREL.BEDI.MyComponent.Instance.ConfigPath,ConfigFileName);
					if (System.IO.File.Exists(sPathFilename))
					{
						m_sConfigFile = sPathFilename;
					}
					else
					{
						sPathFilename = System.IO.Path.Combine(TORDEREL.BEDI.MyComponent.Instance.ProgrammPath,ConfigFileName);
						if (System.IO.File.Exists(sPathFilename))
						{
							m_sConfigFile = sPathFilename;
						}
                        else
                            return;
                    }
                }
                m_XmlConfigCache = new System.Xml.XmlDocument ();    			// open and load it
                // With no resolver, loading does not fetch external resources referenced by the
                // document.
                m_XmlConfigCache.XmlResolver = null;
				m_XmlConfigCache.Load(sPathFilename);
			}
			catch (Exception){}
		}
		public static string ConfigFile
		{
			get
			{
				// Empty when no configuration file was found.
				return (m_sConfigFile==null)? "": m_sConfigFile;
			}
		}
		/// <summary>
		/// statische Wrapper Funktion
		/// </summary>
		/// <returns></returns>
		public static ILogger GetLogger()
		{
			return GetLogger(DefaultDomain);
		}
		/// <summary>
		/// statische Wrapper Funktion
		/// </summary>
		/// <param name="sDomain"></param>
		/// <returns></returns>
		public static ILogger GetLogger(string sDomain)
		{
            //Writer instanzieren
            try
            {
                if (m_sConfigFile==null || m_sConfigFile=="")
                    return new SimpleLogger();
                System.Xml.XmlNode domainNode = m_XmlConfigCache.SelectSingleNode("//Domain[@Name='" + sDomain + "']");
                if (domainNode == null)
                    domainNode = m_XmlConfigCache.SelectSingleNode("//Domain[@Name='" + DefaultDomain + "']");
                if (domainNode == null)
                {
                    return new SimpleLogger();
                }

                int iLevel = 0;
                System.Xml.XmlNode configNode = SelectNodeRecursive(domainNode, Nodes.Level);
                // A missing or empty Level counts as 0, which gives a SimpleLogger. Non-numeric
                // text makes Convert throw, and the catch also returns a SimpleLogger.
                if ((configNode != null) && (configNode.InnerText != ""))
                {
                    iLevel = System.Convert.ToInt32(configNode.InnerText);
                }
                if (iLevel == 0)
                {
                    return new SimpleLogger();
                }

                configNode = SelectNodeRecursive(domainNode, Nodes.Writer);

                string writerType = configNode.Attributes["Type"].Value.Trim();
                GenericWriter writer = null;

                // The Type attribute is matched case-insensitively against the Writers names. A
                // missing Writer element or an unknown name throws, and the catch turns that into
                // a SimpleLogger.
                switch ((Writers)System.Enum.Parse(typeof(Writers), writerType, true))
                {
                    case Writers.DebugTrace:
                        return new SimpleLogger();
                    case Writers.File:
                        // File writers are cached by the requested domain name, so repeated calls
                        // for one domain share one FileWriter.
                        if (m_hashFileWriters.ContainsKey(sDomain))
                        {
                            writer = m_hashFileWriters[sDomain] as GenericWriter;
                        }
                        else
                        {
                            writer = new FileWriter(sDomain);
                            m_hashFileWriters.Add(sDomain, writer);
                        }
                        break;
                    case Writers.EventLog:
                        return new SimpleLogger();
                    default:
                        throw new System.Xml.XmlException("unknown Writer " + writerType);
                }
                return writer;
            }
            catch (Exception)
            {
                return new SimpleLogger();
            }
		}
		/// <summary>
		/// findet rekusiv mit "DOM->selectSingleNode(s)"
		/// e.g. SelectNodeRecursive ( logWriterNode, Nodes.Level );
		/// </summary>
		/// <param name="node">node from where to query for configuration NodeName</param>
		/// <param name="sConfigNodeName">configuration NodeName</param>
		/// <returns></returns>
		private static System.Xml.XmlNode SelectNodeRecursive(System.Xml.XmlNode node, string sConfigNodeName)
		{
			// is not descendant?
            if (!sConfigNodeName.StartsWith(".//"))
                sConfigNodeName = ".//" + sConfigNodeName;

            // The name is made a descendant search. When nothing is found under the node, the
            // search moves to its parent and then further up to the document. A Domain without its
            // own Level can therefore take the first Level found in document order under an
            // ancestor, including one from a sibling Domain.
            System.Xml.XmlNode tempNode = node;
			while ( tempNode != null )
			{
				System.Xml.XmlNode dstNode = tempNode.SelectSingleNode ( sConfigNodeName );
				if ( dstNode != null )
					return dstNode;
				tempNode = tempNode.ParentNode;
			}
			return null;
		}
        /// <summary>
		/// liest einen Wert aus der log config datei
		/// speziell für DomainNode.x.y.z wenn es nicht vorhanden bleibt
		/// dann wird eine Root node namens "Domain" angenommen
		/// </summary>
		/// <param name="sDomain">DomainName</param>
		/// <param name="sConfigNodeName">the complete configuration NodeName</param>
		/// <returns>Leerstring bedeutet Wert nicht vorhanden</returns>
		internal static string GetConfigNodeValue(string sDomain, string sConfigNodeName)
		{
            // Uses the same domain fallback and upward search as GetLogger and returns trimmed
            // text. It relies on the cached document, which stays null when no configuration file
            // was found.
            System.Xml.XmlNode domainNode = m_XmlConfigCache.SelectSingleNode("//Domain[@Name='" + sDomain + "']");
            if (domainNode == null)
                domainNode = m_XmlConfigCache.SelectSingleNode("//Domain[@Name='" + DefaultDomain + "']");

            if (domainNode != null)
            {
                System.Xml.XmlNode configNode = SelectNodeRecursive(domainNode, sConfigNodeName);

                if (configNode != null)
                    return configNode.InnerText.Trim();
            }
            return "";
		}
    }
}
