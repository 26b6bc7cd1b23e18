/*
 * Loads an XML configuration file and lets callers walk it with XPath. SelectNode returns a
 * ConfigurationNode, which can select further nodes relative to itself through SelectChild. A node
 * that was not found is stored as null instead of raising, so IsValid tells the caller, and the
 * read methods return null or the given default. A file that is not well-formed XML is only
 * logged, leaving an empty document in which every selection is invalid.
 */
using System;
using System.Xml;

namespace TORDEREL.DMS.Exchange.Base
{
  /// <summary>
  /// Represents a xml document containing the application configuration.
  /// </summary>
  public class ConfigurationFile
  {
    /// <summary>
    /// Member variable containing the parsed document
    /// </summary>
    private XmlDocument doc = new XmlDocument();

    /// <summary>
    /// Initializes a new instance of the <c>ConfigurationFile</c> class.
    /// </summary>
    public ConfigurationFile(string filename)
    {
      try
      {
        // Only XmlException is caught; a missing file or an access error propagates from the
        // constructor.
        doc.Load(filename);
      }
      catch(XmlException e)
      {
        TORDEREL.DMS.Exchange.Base.Logging.LogManager.GetLogger().Log(TORDEREL.DMS.Exchange.Base.Logging.LevTypes.Error, "Cannot load configuration file",
          e);
      }
    }

    /// <summary>
    /// Selects a configuration node
    /// </summary>
    /// <param name="xpath">xpath to the node</param>
    /// <returns>valid <c>ConfigurationNode</c> object</returns>
    public ConfigurationNode SelectNode(string xpath)
    {
      // Each call evaluates the XPath against the whole document again; the returned object is
      // never null, so check IsValid.
      return new ConfigurationNode(doc, xpath);
    }
  }

  /// <summary>
  /// Handles a node within the configuration file.
  /// </summary>
  public class ConfigurationNode
  {
    /// <summary>
    /// The configuration node
    /// </summary>
    private XmlNode node = null;

    /// <summary>
    /// Create a new <c>ConfigurationNode</c> object.
    /// Only used internally by <c>ConfigurationFile.SelectNode()</c>.
    /// </summary>
    /// <param name="doc">Parsed configuration file</param>
    /// <param name="xpath">XPATH-expression to search</param>
    protected internal ConfigurationNode(XmlDocument doc, string xpath)
    {
      // SelectSingleNode yields the first match in document order, or null when nothing matches;
      // an invalid expression throws XPathException.
      node = doc.SelectSingleNode(xpath);
    }

    /// <summary>
    /// Create a new <c>ConfigurationNode</c> object.
    /// Only used internally by < cref="TORDEREL.DMS.Exchange.Base.ConfigurationNode.SelectChild" />.
    /// </summary>
    /// <param name="doc">Xml node</param>
    /// <param name="xpath">XPATH-expression to search</param>
    protected internal ConfigurationNode(XmlNode node, string xpath)
    {
      // The XPath is evaluated relative to the given node; a null node throws
      // NullReferenceException here.
      this.node = node.SelectSingleNode(xpath);
    }

    /// <summary>
    /// Returns true if the node is valid
    /// </summary>
    public bool IsValid
    {
      get
      {
        return node != null;
      }
    }

    /// <summary>
    /// Select a sub-node of this node.
    /// </summary>
    /// <param name="xpath">XPATH-expression up.</param>
    /// <returns><c>ConfigurationNode</c> contaning the selected node.</returns>
    public ConfigurationNode SelectChild(string xpath)
    {
      // On a node whose IsValid is false this passes null to the constructor, which throws, so
      // check IsValid first.
      return new ConfigurationNode(node, xpath);
    }

    /// <summary>
    /// Reads the value of the node.
    /// </summary>
    /// <returns>Node value.</returns>
    public string ReadValue()
    {
      if (node != null)
      {
        // InnerText joins the text of all descendants. An element with child elements returns
        // their concatenated text, and an empty element gives an empty string rather than null.
        return node.InnerText;
      }
      else
        return null;
    }

    /// <summary>
    /// Reads the value of the node.
    /// </summary>
    /// <param name="defaultValue">Default value used if node doesn't exists</param>
    /// <returns>Node value.</returns>
    public string ReadValue(string defaultValue)
    {
      string value = ReadValue();
      // Only a missing node falls back to defaultValue; an empty string is returned as is.
      if (value != null)
      {
        return value;
      }
      else
        return defaultValue;
    }

    /// <summary>
    /// Reads an attribute of the node.
    /// </summary>
    /// <param name="name">Attribute name</param>
    /// <returns>Attribute value</returns>
    public string ReadAttribute(string name)
    {
      if (node != null)
      {
        // For nodes other than elements Attributes is null, and indexing it throws.
        XmlAttribute attrib = node.Attributes[name];
        if (attrib != null)
        {
          return attrib.Value;
        }
        else
          return null;
      }
      else
        return null;
    }

    /// <summary>
    /// Reads an attribute of the node.
    /// </summary>
    /// <param name="name">Attribute name</param>
    /// <param name="defaultValue">Default value used if attribute doesn't exists</param>
    /// <returns>Attribute value</returns>
    public string ReadAttribute(string name, string defaultValue)
    {
      // A missing node and a missing attribute both give defaultValue; an attribute that is
      // present but empty returns the empty text.
      string value = ReadAttribute(name);
      if (value != null)
      {
        return value;
      }
      else
        return defaultValue;
    }
  }
}
