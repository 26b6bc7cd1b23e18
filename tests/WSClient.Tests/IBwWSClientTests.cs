// IBwWSClient against the BEDI stand-in (stubs/BediServer), started here on the port of BediWSUrl (App.config).
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using BEDI.BWS;
using TORDEREL.BEDI;
using Xunit;

namespace WSClient.Tests
{
    /// <summary>
    /// Class fixture shared by every test in IBwWSClientTests: the constructor writes the data file
    /// into a fresh temp folder, starts the server and initialises the one client, and Dispose
    /// stops the server and removes the folder, so server state accumulates across these tests.
    /// </summary>
    public sealed class BediService : IDisposable
    {
        public readonly BediServer.Server Server;
        public readonly string Url;
        /// <summary>The tests' one client: under Mono the appSettings are gone once a SOAP proxy was made (System.Web takes them over).</summary>
        public readonly IBwWSClient Client = new IBwWSClient();

        public BediService()
        {
            Url = ConfigurationManager.AppSettings["BediWSUrl"];
            // The port comes from BediWSUrl, so the address the client reads from its
            // configuration reaches this server; a new Guid keeps each run's folder separate.
            Server = new BediServer.Server(new Uri(Url).Port, Path.Combine(Path.GetTempPath(), "wsclient-tests-" + Guid.NewGuid()));
            File.WriteAllLines(Path.Combine(Server.Folder, "IbwWSService.txt"), new[]
            {
                "mandant;100;1;Eins", "mandant;100;2;Zwei",
                "recht;100;1;1;1", "recht;100;2;1;0",
                "belegtyp;100;1;1;Kassenbuch", "belegtyp;100;1;2;Bankauszug",
                "ablage;100;1;Buchhaltung;Kasse;PayPal",
                "version;A.dll;1.2.0.0",
            });
            // Start and Init come after the data file is written, so any request Init sends finds
            // the server listening with its data in place.
            Server.Start();
            Client.Init();
        }

        /// <summary>A document the service receives: a zip with the given entries, uploaded for the client. Returns its guid.</summary>
        public string Receive(string berater, string mandant, params string[] entries)
        {
            // One Guid serves as both the document guid (ibw_auftrag_guid) and the multipart
            // boundary; delimiter lines carry the leading "--" while the Content-Type header names
            // the boundary without it, as multipart/form-data requires.
            string guid = Guid.NewGuid().ToString(), boundary = "--" + guid;
            MemoryStream zip = new MemoryStream();
            // leaveOpen is true so the MemoryStream survives disposing the archive; disposal
            // writes the zip's central directory, so zip.ToArray must run only after this using
            // ends.
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (string entry in entries)
                    using (StreamWriter w = new StreamWriter(archive.CreateEntry(entry).Open()))
                        w.Write("<x/>");
            // Replace turns each "NAME=value" into one part, e.g. "BERATER=100" becomes the
            // delimiter, then Content-Disposition with name="BERATER", a blank line, "100" and
            // CRLF; no value here contains a further "=".
            string fields = string.Concat(new[] { "BERATER=" + berater, "MANDANT=" + mandant, "ANWKZ=HSWAWI", "ibw_auftrag_typ=14", "ibw_auftrag_guid=" + guid, "ibw_upload_zip1=1" }
                .Select(f => boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Replace("=", "\"\r\n\r\n") + "\r\n"));
            // Body order: the ASCII field parts, the file part header, the raw zip bytes, then
            // CRLF and the closing delimiter "--guid--".
            byte[] body = Encoding.ASCII.GetBytes(fields + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"belege.zip\"\r\n\r\n")
                .Concat(zip.ToArray()).Concat(Encoding.ASCII.GetBytes("\r\n" + boundary + "--\r\n")).ToArray();
            using (WebClient web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + guid;
                // A reply not starting with "BEDI;0;" fails the calling test here, before any
                // client assertion runs.
                Assert.StartsWith("BEDI;0;", Encoding.UTF8.GetString(web.UploadData(Server.BaseUrl + "ibw/servlet/Upload?AUSWERTUNG=FU", body)));
            }
            return guid;
        }

        public void Dispose()
        {
            Server.Dispose();
            // Runs after Server.Dispose; recursive, so the data file and anything the server wrote
            // go too.
            Directory.Delete(Server.Folder, true);
        }
    }

    public class IBwWSClientTests : IClassFixture<BediService>
    {
        private readonly BediService service;
        private readonly IBwWSClient client;

        public IBwWSClientTests(BediService service)
        {
            this.service = service;
            client = service.Client;
        }

        [Theory]
        [InlineData("1", 1, 1)]
        [InlineData("2", 1, 0)]
        [InlineData("1", 3, null)]
        public void B1_RechteInfoAbfragen_GivesTheRightOfTheAtomId(string mandant, int atomId, int? expected)
        {
            // Only atom 1 has "recht" lines (right 1 for mandant 1, 0 for mandant 2); atom 3 has
            // none, and _atomRecht is expected to be null.
            Assert.Equal(expected, client.rechteInfoAbfragen("100", mandant, atomId)._atomRecht);
        }

        [Fact]
        public void B2_MasterData_OfTheClient()
        {
            // Mandant 2 is expected among getBelegMandanten only once a document for it has been
            // received.
            service.Receive("100", "2", "document.xml");

            Assert.Contains(client.getBelegMandanten(), m => m.berater == "100" && m.mandant == "2");
            Assert.Equal(new[] { "Kassenbuch", "Bankauszug" }, client.getBelegTypen("100", "1"));
            Assert.Equal(new[] { 1, 2 }, client.getTOBelegTypen("100", "1").Select(t => t.id));
            TOWSAblagestruktur ablage = Assert.Single(client.getAblageStruktur("100", "1"));
            Assert.Equal("Buchhaltung/Kasse/PayPal", ablage.kategorie + "/" + ablage.ordner + "/" + ablage.register);
        }

        [Fact]
        public void B3_Documents_ReceivedAndMarked()
        {
            // b1 holds two entries and b2 one; b3 is never uploaded, so only it is unknown to the
            // service.
            string b1 = service.Receive("100", "1", "document.xml", "2024-01.xml"), b2 = service.Receive("100", "1", "document.xml");
            string b3 = Guid.NewGuid().ToString();

            Assert.Equal(new[] { b3 }, client.getNichtvorhandeneBelegIds("100", "1", new[] { b1, b2, b3 }));
            // Before setBelegInfo both documents are unbooked, in the order passed.
            Assert.Equal(new[] { b1, b2 }, client.checkGebuchteBelege("100", "1", new[] { b1, b2 }).ungebuchteGuids);

            Assert.True(client.setBelegInfo("100", "1", new[]
            {
                new TOWSBeleg { guid = b1, blgGebuchtJN = true, belegBearbeitungshinweis = "gebucht am 02.01." },
                new TOWSBeleg { guid = b2, blgGebuchtJN = true },
            }));
            Assert.Equal(b1, Assert.Single(client.getBelegInfo("100", "1", new[] { b1 })).guid);
            // All booked: the result still names them
            TOWSPruefErgebnis pruefung = client.checkGebuchteBelege("100", "1", new[] { b1, b2 });
            Assert.Equal(new[] { b1, b2 }, pruefung.gebuchteGuids);
            Assert.Empty(pruefung.ungebuchteGuids);
            Assert.NotNull(client.getImportProtokoll("100", "1", b1, true));
        }

        [Fact]
        public void B3_NothingFound_GivesNull()
        {
            string guid = service.Receive("100", "1", "document.xml");

            // Every id known, none known and an empty list all give null rather than an empty
            // array.
            Assert.Null(client.getNichtvorhandeneBelegIds("100", "1", new[] { guid }));
            Assert.Null(client.getBelegInfo("100", "1", new[] { Guid.NewGuid().ToString() }));
            Assert.Null(client.checkGebuchteBelege("100", "1", new string[0]));
        }

        [Fact]
        public void B4_ComponentVersions()
        {
            // Results follow the input order; B.dll has no "version" line and gets "" in its
            // place.
            Assert.Equal(new[] { "1.2.0.0", "" }, client.getDllVersion(new[] { "A.dll", "B.dll" }));
            Assert.True(client.checkDllVersion("A.dll", "1.2.0.0"));
            // A fault whose detail has a comma but no code before it: the code does not parse, so the whole detail is the text
            BEDIHttpException e = Assert.Throws<BEDIHttpException>(() => client.checkDllVersion("A.dll", "1.1.0.0"));
            Assert.Equal("Version 1.1.0.0 von A.dll ist veraltet, aktuell ist 1.2.0.0", e.Message);
        }

        [Fact]
        public void B5_UnknownClient_GivesTheServiceTextWithItsCode()
        {
            BEDIHttpException e = Assert.Throws<BEDIHttpException>(() => client.getBelegTypen("100", "9"));
            // The expected message is the service text, then " Fehlercode: " and the code.
            Assert.Equal("Mandant 9 des Beraters 100 ist unbekannt Fehlercode: 2", e.Message);
        }

        [Fact]
        public void B5_Redirection_IsFollowedAndCached()
        {
            // A client whose address BediWSUrl the service redirects: in an AppDomain of its own with its own configuration
            string data = Path.Combine(service.Server.Folder, "IbwWSService.txt"), config = Path.Combine(service.Server.Folder, "alt.config");
            string alt = service.Server.BaseUrl + "ibwWS2/services/Alt";
            string[] lines = File.ReadAllLines(data);
            // The alternative configuration holds only BediWSUrl, pointing at a path on the same
            // server that the redirection line below maps back to service.Url.
            File.WriteAllText(config, "<configuration><appSettings><add key='BediWSUrl' value='" + alt + "'/></appSettings></configuration>");
            // Same ApplicationBase so the test assemblies load in the new domain; only the
            // configuration file differs.
            AppDomain domain = AppDomain.CreateDomain("Alt", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                // Appended before any client exists in the new domain, so its first call already
                // sees the redirection.
                File.AppendAllLines(data, new[] { "umleitung;/ibwWS2/services/Alt;" + service.Url });
                // RedirectedClient is MarshalByRefObject, so its methods run inside the new
                // domain, with its configuration, and only the int? and string results cross back.
                RedirectedClient client = (RedirectedClient)domain.CreateInstanceAndUnwrap(typeof(RedirectedClient).Assembly.FullName, typeof(RedirectedClient).FullName);
                // 1 is the right of mandant 1 for atom 1, so the redirected address reached this
                // server.
                Assert.Equal(1, client.Right());

                // The address now leads nowhere; the next client's Init still finds the redirection it was given
                File.WriteAllLines(data, lines.Concat(new[] { "umleitung;/ibwWS2/services/Alt;http://127.0.0.1:1/nirgends" }));
                Assert.Equal(service.Url, client.Redirection(alt));

                // Each check frees its connection: further addresses on the same host are still answered
                foreach (string url in new[] { service.Url + "?1", service.Url + "?2" })
                    Assert.Equal(url, client.Redirection(url));
            }
            finally
            {
                // Unloading first drops the other domain's clients; restoring the original lines
                // keeps the added redirection out of later tests sharing the fixture.
                AppDomain.Unload(domain);
                File.WriteAllLines(data, lines);
            }
        }
    }

    public class RedirectedClient : MarshalByRefObject
    {
        public int? Right()
        {
            // Constructed inside the other domain, so the client reads that domain's BediWSUrl,
            // the alternative address.
            return new IBwWSClient().rechteInfoAbfragen("100", "1", 1)._atomRecht;
        }

        /// <summary>What Init of a further client gets (its own reading of BediWSUrl fails under Mono, see BediService.Client).</summary>
        public string Redirection(string url)
        {
            Uri uri = new Uri(url);
            // The Uri is passed by ref and may be replaced by the redirection target; an address
            // with no redirection comes back unchanged, as the "?1" and "?2" checks expect.
            HttpRedirectionManager.GetHttpRedirection(ref uri);
            return uri.AbsoluteUri;
        }
    }
}
