// Stand-in for the BEDI web service IbwWSService (SOAP 1.1, document/literal wrapped, namespace
// http://xml.torderel.de/ibwws2/v01/BEDI) below /ibwWS2/services/ (see Server.cs). It answers from its own data:
// - IbwWSService.txt (the server folder's copy, else the one beside this program): clients of each advisor, their
//   rights per atom id, document types, filing structure, component versions and redirections of service addresses;
// - the documents received: the uploads Upload.cs kept below the server folder (BERATER/MANDANT/GUID.ext with the
//   form fields in GUID.txt), with the states set by setBeleg kept in Belegstatus.txt in the server folder.
// An unknown advisor or client answers a fault BelegWSException with the detail "code,text".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace BediServer
{
    internal static class WebService
    {
        public const string ServicePath = "/ibwWS2/services/";
        private const string Ns = "http://xml.torderel.de/ibwws2/v01/BEDI";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string XsiNs = "http://www.w3.org/2001/XMLSchema-instance";
        private const string DataFile = "IbwWSService.txt";
        private const string StateFile = "Belegstatus.txt";
        private static readonly object stateLock = new object();

        /// <summary>Answers a request for the service address; false when the path is not its own.</summary>
        public static bool Handle(Server server, HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (!path.StartsWith(ServicePath, StringComparison.OrdinalIgnoreCase))
                return false;
            List<string[]> data = ReadData(server);
            // A service address the data file redirects ("umleitung;PATH;URL") answers 307; a GET (the client's
            // redirection check) on any other answers 200.
            string[] redirect = data.FirstOrDefault(l => l[0] == "umleitung" && l[1] == path);
            if (redirect != null || context.Request.HttpMethod != "POST")
            {
                if (redirect != null)
                    context.Response.RedirectLocation = redirect[2];
                Html.Write(context.Response, redirect != null ? 307 : 200, "text/plain", "IbwWSService");
                return true;
            }
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement call = request.GetElementsByTagName("Body", SoapNs)[0].ChildNodes.OfType<XmlElement>().First();
            string result;
            int status = 200;
            try
            {
                result = Xml(w =>
                {
                    w.WriteStartElement("ns1", call.LocalName + "Response", Ns);
                    w.WriteAttributeString("xmlns", "xsi", null, XsiNs);
                    Answer(server, data, call, w);
                    w.WriteEndElement();
                });
            }
            catch (FaultException e)
            {
                status = 500;
                result = Xml(w =>
                {
                    w.WriteStartElement("soapenv", "Fault", SoapNs);
                    w.WriteStartElement("faultcode");
                    w.WriteAttributeString("xmlns", "ns1", null, e.CodeNs);
                    w.WriteString("ns1:" + e.Code);
                    w.WriteEndElement();
                    w.WriteElementString("faultstring", e.Message);
                    w.WriteStartElement("detail");
                    w.WriteElementString("ns1", "fault", Ns, e.Detail);
                    w.WriteEndElement();
                    w.WriteEndElement();
                });
            }
            Html.Write(context.Response, status, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Xml(w =>
            {
                w.WriteStartElement("soapenv", "Envelope", SoapNs);
                w.WriteStartElement("soapenv", "Body", SoapNs);
                w.WriteRaw(result);
                w.WriteEndElement();
                w.WriteEndElement();
            }));
            return true;
        }

        private static string Xml(Action<XmlWriter> write)
        {
            StringBuilder xml = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(xml, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
                write(w);
            return xml.ToString();
        }

        private static void Answer(Server server, List<string[]> data, XmlElement call, XmlWriter w)
        {
            string op = call.LocalName;
            string berater = Value(call, "berater"), mandant = Value(call, "mandant");
            if (call["berater", ""] != null)
                CheckClient(data, berater, mandant);
            switch (op)
            {
                case "getBelegMandanten":
                    Array(w, op + "Return", Documents(server).Select(d => d.Berater + ";" + d.Mandant).Distinct(), "TOBelegMandant",
                        k => { Field(w, "berater", k.Split(';')[0]); Field(w, "mandant", k.Split(';')[1]); });
                    break;
                case "getBelegTypen":
                    Array(w, op + "Return", Rows(data, "belegtyp", berater, mandant), "string", l => w.WriteString(l[4]));
                    break;
                case "getTOBelegTypen":
                    Array(w, op + "Return", Rows(data, "belegtyp", berater, mandant), "TOBelegtyp",
                        l => { Field(w, "id", l[3]); Field(w, "bezeichnung", l[4]); });
                    break;
                case "getAblageStruktur":
                    Array(w, op + "Return", Rows(data, "ablage", berater, mandant), "TOWSAblagestruktur",
                        l => { Field(w, "kategorie", l[3]); Field(w, "ordner", l[4]); Field(w, "register", l[5]); });
                    break;
                case "rechteInfoAbfragen":
                    string[] right = Rows(data, "recht", berater, mandant).FirstOrDefault(l => l[3] == Value(call, "atomId"));
                    w.WriteStartElement(op + "Return");
                    Field(w, "_atomRecht", right == null ? null : right[4]);
                    w.WriteEndElement();
                    break;
                case "getDllVersion":
                    Array(w, op + "Return", Values(call, "dllName"), "string", n => w.WriteString(Version(data, n) ?? ""));
                    break;
                case "checkDllVersion":
                    string dll = Value(call, "dllName"), current = Version(data, dll);
                    if (current == null)
                        throw new FaultException("Komponente " + dll + " ist unbekannt");
                    if (current != Value(call, "verionsID"))
                        throw new FaultException("Version " + Value(call, "verionsID") + " von " + dll + " ist veraltet, aktuell ist " + current);
                    w.WriteElementString(op + "Return", "true");
                    break;
                case "getNichtvorhandeneBelegIds":
                    HashSet<string> known = new HashSet<string>(Documents(server, berater, mandant).Select(d => d.Guid));
                    string[] missing = Values(call, "guids").Where(g => !known.Contains(g)).ToArray();
                    // Nothing missing: one empty id, as the client expects
                    Array(w, op + "Return", missing.Length > 0 ? missing : new[] { "" }, "string", g => w.WriteString(g));
                    break;
                case "checkGebuchteBelege":
                    Dictionary<string, string[]> booked = States(server, berater, mandant);
                    string[] guids = Values(call, "gebuchteGuids");
                    w.WriteStartElement(op + "Return");
                    Array(w, "gebuchteGuids", guids.Where(g => booked.ContainsKey(g) && booked[g][1] == "J"), "string", g => w.WriteString(g));
                    Array(w, "ungebuchteGuids", guids.Where(g => !booked.ContainsKey(g) || booked[g][1] != "J"), "string", g => w.WriteString(g));
                    w.WriteEndElement();
                    break;
                case "getBeleg":
                    Dictionary<string, string[]> states = States(server, berater, mandant);
                    // One entry per guid asked for; nil for a document the service does not have
                    Array(w, op + "Return", Values(call, "guids").Select(g => states.ContainsKey(g) ? states[g] : null), "TOWSBeleg", s =>
                    {
                        if (s == null)
                            w.WriteAttributeString("nil", XsiNs, "true");
                        else
                        {
                            Field(w, "guid", s[0]);
                            Field(w, "blgGebuchtJN", s[1] == "J" ? "true" : "false");
                            Field(w, "belegBearbeitungshinweis", s[2]);
                        }
                    });
                    break;
                case "setBeleg":
                    w.WriteElementString(op + "Return", SetStates(server, berater, mandant, call["beleg", ""]) ? "true" : "false");
                    break;
                case "getImportProtokoll":
                    Document upload = Documents(server, berater, mandant).FirstOrDefault(d => d.Guid == Value(call, "auftragsID"));
                    if (upload == null)
                        throw new FaultException("3,Auftrag " + Value(call, "auftragsID") + " ist nicht vorhanden");
                    // One line per document: the entries of an uploaded zip, else the file itself
                    string[] entries = new[] { Path.GetFileName(upload.File) + ": übernommen (" + new FileInfo(upload.File).Length + " Bytes)" };
                    if (upload.File.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                        using (ZipArchive zip = ZipFile.OpenRead(upload.File))
                            entries = zip.Entries.Where(e => e.Name.Length > 0).Select(e => e.FullName + ": übernommen (" + e.Length + " Bytes)").ToArray();
                    w.WriteStartElement(op + "Return");
                    Field(w, "auftragsID", upload.Guid);
                    Field(w, "anzahlBelege", entries.Length.ToString());
                    if (Value(call, "mitProtokollSaetze") == "true")
                        Array(w, "protokollSaetze", entries, "string", e => w.WriteString(e));
                    w.WriteEndElement();
                    break;
                default:
                    throw new FaultException("Client", SoapNs, "Unbekannte Operation " + op);
            }
        }

        private static void CheckClient(List<string[]> data, string berater, string mandant)
        {
            IEnumerable<string[]> clients = data.Where(l => l[0] == "mandant" && l[1] == berater);
            if (!clients.Any())
                throw new FaultException("1,Berater " + berater + " ist unbekannt");
            if (!clients.Any(l => l[2] == mandant))
                throw new FaultException("2,Mandant " + mandant + " des Beraters " + berater + " ist unbekannt");
        }

        private static List<string[]> ReadData(Server server)
        {
            string file = Path.Combine(server.Folder, DataFile);
            if (!File.Exists(file))
                file = Path.Combine(Path.GetDirectoryName(typeof(WebService).Assembly.Location), DataFile);
            return File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(';').Select(f => f.Trim()).ToArray()).ToList();
        }

        private static IEnumerable<string[]> Rows(List<string[]> data, string kind, string berater, string mandant)
        {
            return data.Where(l => l[0] == kind && l[1] == berater && l[2] == mandant);
        }

        private static string Version(List<string[]> data, string dll)
        {
            return data.Where(l => l[0] == "version" && l[1] == dll).Select(l => l[2]).FirstOrDefault();
        }

        /// <summary>An upload kept by Upload.cs: its form fields BERATER, MANDANT and ibw_auftrag_guid, and the file.</summary>
        private class Document
        {
            public string Berater, Mandant, Guid, File;
        }

        private static IEnumerable<Document> Documents(Server server, string berater, string mandant)
        {
            return Documents(server).Where(d => d.Berater == berater && d.Mandant == mandant);
        }

        private static List<Document> Documents(Server server)
        {
            List<Document> documents = new List<Document>();
            foreach (string fields in Directory.GetDirectories(server.Folder).SelectMany(Directory.GetDirectories).SelectMany(d => Directory.GetFiles(d, "*.txt")))
            {
                Dictionary<string, string> form = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(fields).Where(l => l.Contains("=")))
                    form[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                if (form.ContainsKey("BERATER") && form.ContainsKey("MANDANT") && form.ContainsKey("ibw_auftrag_guid") && form.ContainsKey("file"))
                    documents.Add(new Document { Berater = form["BERATER"], Mandant = form["MANDANT"], Guid = form["ibw_auftrag_guid"],
                        File = fields.Substring(0, fields.Length - 4) + Path.GetExtension(form["file"]) });
            }
            return documents;
        }

        /// <summary>guid -> { guid, J/N (gebucht), Bearbeitungshinweis } of the client's documents.</summary>
        private static Dictionary<string, string[]> States(Server server, string berater, string mandant)
        {
            Dictionary<string, string[]> states = Documents(server, berater, mandant).ToDictionary(d => d.Guid, d => new[] { d.Guid, "N", "" });
            string file = Path.Combine(server.Folder, StateFile);
            lock (stateLock)
            {
                if (File.Exists(file))
                    foreach (string[] l in File.ReadAllLines(file).Select(l => l.Split(new[] { ';' }, 3)))
                        if (states.ContainsKey(l[0]))
                            states[l[0]] = l;
            }
            return states;
        }

        /// <summary>Stores the states of the given documents; false (nothing stored) when one is not the client's.</summary>
        private static bool SetStates(Server server, string berater, string mandant, XmlElement belege)
        {
            Dictionary<string, string[]> states = States(server, berater, mandant);
            List<string> lines = new List<string>();
            foreach (XmlElement beleg in belege == null ? new XmlElement[0] : belege.ChildNodes.OfType<XmlElement>())
            {
                string guid = Value(beleg, "guid");
                if (guid == null || !states.ContainsKey(guid))
                    return false;
                lines.Add(guid + ";" + (Value(beleg, "blgGebuchtJN") == "true" ? "J" : "N") + ";" + (Value(beleg, "belegBearbeitungshinweis") ?? "").Replace("\r", " ").Replace("\n", " "));
            }
            lock (stateLock)
                File.AppendAllLines(Path.Combine(server.Folder, StateFile), lines);
            return true;
        }

        private static string Value(XmlElement parent, string name)
        {
            XmlElement e = parent[name, ""];
            return e == null || e.GetAttribute("nil", XsiNs) == "true" ? null : e.InnerText;
        }

        private static string[] Values(XmlElement parent, string name)
        {
            XmlElement e = parent[name, ""];
            return e == null ? new string[0] : e.ChildNodes.OfType<XmlElement>().Select(i => i.InnerText).ToArray();
        }

        private static void Field(XmlWriter w, string name, string value)
        {
            w.WriteStartElement(name);
            if (value == null)
                w.WriteAttributeString("nil", XsiNs, "true");
            else
                w.WriteString(value);
            w.WriteEndElement();
        }

        /// <summary>An array element "name" (a return value or a field) with one element "item" per value.</summary>
        private static void Array<T>(XmlWriter w, string name, IEnumerable<T> values, string item, Action<T> write)
        {
            w.WriteStartElement(name);
            foreach (T value in values)
            {
                w.WriteStartElement(item);
                write(value);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private class FaultException : Exception
        {
            public FaultException(string detail) : this("BelegWSException", Ns, detail)
            {
            }

            public FaultException(string code, string codeNs, string detail) : base(detail)
            {
                Code = code;
                CodeNs = codeNs;
                Detail = detail;
            }

            public string Code { get; private set; }

            public string CodeNs { get; private set; }

            public string Detail { get; private set; }
        }
    }
}
