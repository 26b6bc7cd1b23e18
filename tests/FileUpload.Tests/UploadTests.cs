/*
 * Tests FileUploadStarter.DoRDSZipFileToBEDI and HttpTransfer against the HTTP server of the
 * StandIn fixture, which xUnit shares across the class through IClassFixture. Each upload first
 * writes RDSUpload.ini into the component folder with the fixture's UploadUrl plus extra keys,
 * then runs UploadRun in a new AppDomain so the ini is read afresh. The run returns the result
 * code and the number of message boxes shown. The assertions read what the server left in its
 * Folder: one kept zip with a .txt of posted fields per advisor and client, and an upload.log line
 * for each post. Each test builds its zip in its own temporary folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using TORDEREL.BEDI;
using TORDEREL.DMS.Base;
using Xunit;

namespace FileUpload.Tests
{
    /// <summary>Runs one upload in its own AppDomain, so that it reads the RDSUpload.ini written for it.</summary>
    public class UploadRun : MarshalByRefObject
    {
        /// <summary>
        /// Public so the test reads it through the AppDomain proxy once Upload has returned.
        /// </summary>
        public int Boxes;

        public int Upload(string zip, string berater, string mandant, int index, int count)
        {
            using (Dialogs dialogs = new Dialogs())
            {
                // The starter takes the advisor and client before the zip path, unlike Upload's
                // own parameter order.
                int result = new FileUploadStarter().DoRDSZipFileToBEDI(berater, mandant, zip, index, count, "Kategorie", "Ordner", "Register");
                Boxes = dialogs.Titles.Count;
                return result;
            }
        }
    }

    /// <summary>Downloads through the shared HttpTransfer in its own AppDomain, each after its redirect probe.</summary>
    public class DownloadRun : MarshalByRefObject
    {
        public string[] Download(params string[] urls)
        {
            // A single shared instance, so every URL below goes through the same transfer object.
            HttpTransfer transfer = HttpTransfer.getInstance();
            // An error as its text: BEDIHttpException does not cross AppDomains.
            return urls.Select(url => { try { return Encoding.UTF8.GetString(transfer.GetFileViaHttp(url)); } catch (Exception e) { return e.Message; } }).ToArray();
        }
    }

    /// <summary>FileUploadStarter.DoRDSZipFileToBEDI against the BEDI stand-in.</summary>
    public class UploadTests : IClassFixture<StandIn>, IDisposable
    {
        private readonly StandIn standIn;
        private readonly string dir = Component.TempDir();

        public UploadTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The ini starts with "[BEDI]" and the URL line; ini adds further keys, each ending in
        /// "\r\n".
        /// </summary>
        private int Upload(string ini, string zip, string berater, string mandant, int index, int count, out int boxes)
        {
            // Written before the new domain exists, because the starter reads the ini when it
            // runs.
            File.WriteAllText(Component.File("RDSUpload.ini"), "[BEDI]\r\nURL=" + standIn.UploadUrl + "\r\n" + ini);
            UploadRun run = Component.InNewDomain<UploadRun>();
            int result = run.Upload(zip, berater, mandant, index, count);
            boxes = run.Boxes;
            return result;
        }

        /// <summary>
        /// Always writes Belege.zip in the test's folder, so each test can call it once:
        /// ZipArchiveMode.Create fails on an existing file. Each entry holds
        /// "&lt;Beleg&gt;name&lt;/Beleg&gt;".
        /// </summary>
        private string Zip(params string[] names)
        {
            string zip = Path.Combine(dir, "Belege.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (string name in names)
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name).Open()))
                        writer.Write("<Beleg>" + name + "</Beleg>");
            }
            return zip;
        }

        /// <summary>
        /// Counts upload.log lines that contain "BERATER=" plus the advisor and a space. The
        /// trailing space keeps "4711" from counting a post for "47113". With no log yet it returns
        /// 0.
        /// </summary>
        private int LoggedPosts(string berater)
        {
            string log = Path.Combine(standIn.Server.Folder, "upload.log");
            return File.Exists(log) ? File.ReadAllLines(log).Count(l => l.Contains("BERATER=" + berater + " ")) : 0;
        }

        /// <summary>
        /// Index 3 of 3 gives SENDMP0EMAIL=1 and index 1 of 3 gives 0. The advisor number gets the
        /// index appended, so the two cases keep separate server folders.
        /// </summary>
        [Theory]
        [InlineData(3, 3, "1")]
        [InlineData(1, 3, "0")]
        public void GoodZip_Returns0_AndTheServerKeepsItWithItsFields(int index, int count, string sendMail)
        {
            string berater = "4711" + index, zip = Zip("2024-01.xml", "2024-02.xml");

            Assert.Equal(0, Upload("", zip, berater, "815", index, count, out int boxes));

            Assert.Equal(0, boxes);
            string folder = Path.Combine(standIn.Server.Folder, berater, "815");
            // Single, because the folder is unique to this advisor and client.
            string kept = Directory.GetFiles(folder, "*.zip").Single();
            Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(kept));
            // The posted fields are kept in a .txt with the zip's name.
            string[] fields = File.ReadAllLines(Path.ChangeExtension(kept, ".txt"));
            foreach (string field in new[] { "BERATER=" + berater, "MANDANT=815", "ANWKZ=HSWAWI", "ibw_auftrag_typ=14", "SENDMP0EMAIL=" + sendMail,
                "ibw_upload_zip1=1", "EXTENSION=zip", "Kategoriename=Kategorie", "Ordnername=Ordner", "Registername=Register", "file=Belege.zip" })
                Assert.Contains(field, fields);
            // The kept zip is named after the upload's ibw_auftrag_guid.
            Assert.Contains("ibw_auftrag_guid=" + Path.GetFileNameWithoutExtension(kept), fields);
            // The post sends the session cookie the redirect probe received.
            Assert.Contains("cookie=JSESSIONID=", File.ReadAllLines(Path.Combine(standIn.Server.Folder, "upload.log")).Single(l => l.Contains("BERATER=" + berater + " ")));
        }

        [Fact]
        public void Downloads_ReleaseTheirConnections_AndAPlainHttpRedirectIsLeftToTheRequest()
        {
            // The stand-in's data file (its folder's copy) redirects a service address to the plain http upload address.
            File.WriteAllText(Path.Combine(standIn.Server.Folder, "IbwWSService.txt"), "umleitung;/ibwWS2/services/Alt;" + standIn.UploadUrl + "\n");
            File.WriteAllText(Component.File("RDSUpload.ini"), "[BEDI]\r\nURL=" + standIn.UploadUrl + "\r\n");

            // The first three requests fetch the same address through one shared transfer; the
            // last goes through the redirect. The test expects all four to come back as the upload
            // page.
            string[] pages = Component.InNewDomain<DownloadRun>().Download(standIn.UploadUrl, standIn.UploadUrl, standIn.UploadUrl, standIn.Server.BaseUrl + "ibwWS2/services/Alt");

            Assert.All(pages, page => Assert.Contains("<h1>BEDI-Upload</h1>", page));
        }

        [Fact]
        public void ReplyWithErrorNumber_GivesMinus1AndAMessage()
        {
            // For advisor "12x" the test expects -1, one box, exactly one post, and no server
            // folder.
            Assert.Equal(-1, Upload("", Zip("a.xml"), "12x", "815", 1, 1, out int boxes));

            Assert.Equal(1, boxes);
            Assert.Equal(1, LoggedPosts("12x"));
            Assert.False(Directory.Exists(Path.Combine(standIn.Server.Folder, "12x")));
        }

        [Fact]
        public void ReplyNotStartingWithBEDI_IsSavedAsErrorHtmlBesideTheZip()
        {
            // Without REDIRECT=false (or none) the address lacks ?AUSWERTUNG=FU and the server answers HTML.
            Assert.Equal(-1, Upload("REDIRECT=true\r\n", Zip("a.xml"), "4720", "815", 1, 1, out int boxes));

            Assert.Equal(1, boxes);
            Assert.StartsWith("<html>", File.ReadAllText(Path.Combine(dir, "Error.html")));
        }

        [Fact]
        public void MissingFile_GivesMinus1WithoutSending()
        {
            // The zip does not exist: one box, and no post is logged for this advisor.
            Assert.Equal(-1, Upload("", Path.Combine(dir, "fehlt.zip"), "4730", "815", 1, 1, out int boxes));

            Assert.Equal(1, boxes);
            Assert.Equal(0, LoggedPosts("4730"));
        }

        [Fact]
        public void FailedSend_IsRetriedMaxTrySendeCounterTimes()
        {
            // A file where the server keeps this advisor's uploads: it fails with HTTP 500 on each post.
            File.WriteAllText(Path.Combine(standIn.Server.Folder, "4740"), "");

            Assert.Equal(-1, Upload("MAX_TRYSENDECOUNTER=2\r\n", Zip("a.xml"), "4740", "815", 1, 1, out int boxes));

            Assert.Equal(1, boxes);
            // MAX_TRYSENDECOUNTER=2 gives 3 posts: the first try plus two retries.
            Assert.Equal(3, LoggedPosts("4740"));
        }

        [Fact]
        public void IniFile_ReadsAValue_AndGivesNullForAnEmptyValueOrAMissingFile()
        {
            string ini = Path.Combine(dir, "test.ini");
            File.WriteAllText(ini, "[BEDI]\r\nURL=http://a/b\r\nEmpty=\r\n");

            Assert.Equal("http://a/b", IniFile.GetIniString(ini, "BEDI", "URL"));
            // An empty value reads as null, not "".
            Assert.Null(IniFile.GetIniString(ini, "BEDI", "Empty"));
            // Even with the default "dflt", a missing file gives null.
            Assert.Null(IniFile.GetIniString(Path.Combine(dir, "none.ini"), "BEDI", "URL", "dflt"));
        }
    }
}
