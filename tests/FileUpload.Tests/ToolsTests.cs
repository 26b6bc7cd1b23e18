/*
 * Tests the BEDITools file helpers, logging driven by a log XML, and ConfigurationFile's XPath
 * reads. xUnit builds a new ToolsTests for each test, so each test gets a fresh folder from
 * Component.TempDir, and Dispose deletes it afterwards. The logging test runs its calls in LogRun,
 * which Component.InNewDomain creates in a new AppDomain, because LogManager reads its XML only
 * once per process. Dialogs scopes either answer the helpers' message boxes through a callback on
 * each form or collect their titles for assertions.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using TORDEREL.BEDI;
using TORDEREL.DMS.Exchange.Base;
using TORDEREL.DMS.Exchange.Base.Logging;
using Xunit;

namespace FileUpload.Tests
{
    /// <summary>Logs through LogManager in its own AppDomain (LogManager reads TORDEREL.BEDI.Log.xml once per process).</summary>
    public class LogRun : MarshalByRefObject
    {
        /// <summary>
        /// Logs through the nameless logger and through loggers named "Exact", "Unknown" and
        /// "Trace", so the test can check which messages reach which file. It returns the "Off"
        /// logger's type name, then the nameless logger's Level and Enabled, which the test expects
        /// as "SimpleLogger 30 True".
        /// </summary>
        public string Run()
        {
            // The test finds these lines in upload.txt after "Constructing
            // FileWriter(TORDEREL.BEDI.Upload)", so the nameless logger resolves to the
            // TORDEREL.BEDI.Upload domain.
            ILogger upload = LogManager.GetLogger();
            upload.Log(LevTypes.Error, "m-error");
            upload.Log(LevTypes.Information, "m-info");
            // The overload without a level is expected to be dropped at this domain's Level 30, as
            // the Debug line below is.
            upload.Log("m-default");
            upload.Log(LevTypes.Debug, "m-debug");
            // The exception's message is appended to the line: the test looks for "m-warn -
            // Exception: boom".
            upload.Log(LevTypes.Warning, "m-warn", new Exception("boom"));
            // "Exact" has ExactLevelMatch true and Level 20, and the test expects x-warn written
            // and x-error dropped.
            ILogger exact = LogManager.GetLogger("Exact");
            exact.Log(LevTypes.Error, "x-error");
            exact.Log(LevTypes.Warning, "x-warn");
            // No Domain is configured under this name, and the test expects "Unknown LogRun.Run}
            // u-error" in upload.txt, so the line carries the logger name and calling method and
            // goes to the Upload domain's file.
            LogManager.GetLogger("Unknown").Log(LevTypes.Error, "u-error");
            // Its Writer is DebugTrace, so no file is checked for this line; the call only has to
            // complete.
            LogManager.GetLogger("Trace").Log(LevTypes.Error, "t-error");
            return LogManager.GetLogger("Off").GetType().Name + " " + upload.Level + " " + upload.Enabled;
        }
    }

    /// <summary>The file helpers, logging and configuration.</summary>
    public class ToolsTests : IDisposable
    {
        /// <summary>
        /// Runs once per test because xUnit creates a new instance for each one.
        /// </summary>
        private readonly string dir = Component.TempDir();

        public void Dispose()
        {
            // Recursive, so every file a test wrote in its folder goes with it.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FileHelpers_SaveLoadAndDelete()
        {
            string path = Path.Combine(dir, "a.txt");
            BEDITools.SaveToHardDisk(path, "Inhalt");
            // Writing a string appends a line break, so "Inhalt" reads back as "Inhalt" plus
            // Environment.NewLine in UTF-8.
            Assert.Equal("Inhalt" + Environment.NewLine, Encoding.UTF8.GetString(BEDITools.LoadFileFromHardDisk(path)));

            // An existing file is kept when the warning box is answered No (its cancel button), and overwritten on Yes.
            using (new Dialogs(f => (f.CancelButton ?? f.AcceptButton).PerformClick()))
                BEDITools.SaveToHardDisk(path, new byte[] { 1, 2, 3 });
            Assert.Equal("Inhalt" + Environment.NewLine, File.ReadAllText(path));
            // Without a callback the box gets its default answer; exactly one box titled "Warnung"
            // is expected, and the 3-byte length read below shows the bytes replaced the text.
            using (Dialogs dialogs = new Dialogs())
            {
                BEDITools.SaveToHardDisk(path, new byte[] { 1, 2, 3 });
                Assert.Equal(new[] { "Warnung" }, dialogs.Titles);
            }
            using (FileStream stream = BEDITools.LoadFileFromHardDiskAsStream(path))
                Assert.Equal(3, stream.Length);

            BEDITools.DeleteFromHardDisk(path);
            Assert.False(File.Exists(path));
            // Deleting a file that is already gone must not throw.
            BEDITools.DeleteFromHardDisk(path);

            // Takes its content first and its path second, the reverse of SaveToHardDisk.
            BEDITools.SaveStringAsXmlFile("<a><b>1</b></a>", path);
            Assert.Equal("1", new ConfigurationFile(path).SelectNode("/a/b").ReadValue());
        }

        /// <summary>
        /// Each helper turns an I/O failure into a BEDIHttpException whose message starts with a
        /// German prefix, one for writes and one for loads.
        /// </summary>
        [Theory]
        [InlineData("text", "Die Datei konnte nicht geschrieben werden, ")]
        [InlineData("xml", "Die Datei konnte nicht geschrieben werden, ")]
        [InlineData("load", "Die Datei konnte nicht geladen werden, ")]
        [InlineData("stream", "Die Datei konnte nicht geladen werden, ")]
        public void FileHelpers_WrapIoErrorsIntoBEDIHttpException(string helper, string message)
        {
            // A file in a subfolder that does not exist, so writes fail on the missing directory
            // and loads on the missing file.
            string missing = Path.Combine(dir, "fehlt", "a.txt");
            Exception e = Record.Exception(() =>
            {
                if (helper == "text") BEDITools.SaveToHardDisk(missing, "x");
                // The XmlDocument overload is made to fail with an empty path instead of the
                // missing one.
                if (helper == "xml") BEDITools.SaveToHardDisk("", new XmlDocument());
                if (helper == "load") BEDITools.LoadFileFromHardDisk(missing);
                if (helper == "stream") BEDITools.LoadFileFromHardDiskAsStream(missing);
            });

            // The type is compared by its full name string.
            Assert.Equal("TORDEREL.BEDI.BEDIHttpException", e.GetType().FullName);
            // Only the prefix is checked, since the message goes on after the comma.
            Assert.StartsWith(message, e.Message);
        }

        [Fact]
        public void Logging_FollowsTheLogXmlInTheComponentFolder()
        {
            // The log XML must sit in the component folder, and exact.txt lands there too because
            // the Exact domain's LogFilePath is "@LogPath@".
            string logXml = Component.File("TORDEREL.BEDI.Log.xml"), exactLog = Component.File("exact.txt");

            // Writer types "File" and "file" both write files here, so the test expects that
            // attribute to match either case.
            File.WriteAllText(logXml, "<Logging>"
                + "<Domain Name=\"TORDEREL.BEDI.Upload\"><Level>30</Level><ExactLevelMatch>false</ExactLevelMatch><Writer Type=\"File\"/><LogFilePath>" + dir + "</LogFilePath><LogFileName>upload.txt</LogFileName></Domain>"
                + "<Domain Name=\"Exact\"><Level>20</Level><ExactLevelMatch>true</ExactLevelMatch><Writer Type=\"file\"/><LogFilePath>@LogPath@</LogFilePath><LogFileName>exact.txt</LogFileName></Domain>"
                + "<Domain Name=\"Trace\"><Level>10</Level><Writer Type=\"DebugTrace\"/></Domain>"
                + "<Domain Name=\"Off\"><Level>0</Level></Domain></Logging>");
            // The finally removes both files so no later domain picks up this configuration.
            try
            {
                Assert.Equal("SimpleLogger 30 True", Component.InNewDomain<LogRun>().Run());
                string upload = File.ReadAllText(Path.Combine(dir, "upload.txt")), exact = File.ReadAllText(exactLog);
                // The default logger's Error, Information and Warning lines, plus the unknown
                // logger's line, must all reach upload.txt.
                foreach (string logged in new[] { "Constructing FileWriter(TORDEREL.BEDI.Upload)", "} m-error", "} m-info", "} m-warn - Exception: boom", "Unknown LogRun.Run} u-error" })
                    Assert.Contains(logged, upload);
                foreach (string dropped in new[] { "m-default", "m-debug" })
                    Assert.DoesNotContain(dropped, upload);
                Assert.Contains("} x-warn", exact);
                Assert.DoesNotContain("x-error", exact);
            }
            finally
            {
                File.Delete(logXml);
                File.Delete(exactLog);
            }
        }

        /// <summary>
        /// ConfigurationNode gives defaults only for missing nodes or attributes, not for empty
        /// ones.
        /// </summary>
        [Fact]
        public void ConfigurationFile_ReadsNodesAndAttributesByXPath()
        {
            string path = Path.Combine(dir, "config.xml");
            File.WriteAllText(path, "<Config><Server Name=\"bedi\" Port=\"\"><Url>http://x</Url><Empty/></Server></Config>");
            ConfigurationFile config = new ConfigurationFile(path);
            ConfigurationNode server = config.SelectNode("/Config/Server");

            Assert.True(server.IsValid);
            Assert.Equal("http://x", server.SelectChild("Url").ReadValue());
            // An empty element returns "", not the default "dflt".
            Assert.Equal("", server.SelectChild("Empty").ReadValue("dflt"));
            Assert.Equal("bedi", server.ReadAttribute("Name"));
            // An empty attribute likewise returns "", not "80"; only the missing attribute below
            // gets the default.
            Assert.Equal("", server.ReadAttribute("Port", "80"));
            Assert.Equal("80", server.ReadAttribute("Missing", "80"));
            ConfigurationNode missing = config.SelectNode("/Config/Nothing");
            Assert.False(missing.IsValid);
            Assert.Equal("dflt", missing.ReadValue("dflt"));
            // Without a default, a missing node gives null.
            Assert.Null(missing.ReadAttribute("Name"));

            // Malformed XML does not throw in the constructor; every node selected from it is
            // invalid instead.
            File.WriteAllText(path, "<Config><Open></Config>");
            Assert.False(new ConfigurationFile(path).SelectNode("/Config").IsValid);
            // A file that does not exist throws FileNotFoundException at construction.
            Assert.Throws<FileNotFoundException>(() => new ConfigurationFile(Path.Combine(dir, "none.xml")));
        }
    }
}
