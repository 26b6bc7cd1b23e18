/*
 * Collects request and response pairs in memory while the EnableRecording app setting is true,
 * then writes them as one XML list to a timestamped file. Record only adds to the list; WriteFile
 * picks the file name on first use and serializes the whole list. RequestResponsePair is the
 * serialized unit that the reader loads back.
 */
namespace Torderel.Unternehmen.PaymentProvider.PayPal.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Xml.Serialization;

    internal sealed class RequestResponseRecorder<TRequest, TResponse>
    {
        private readonly IList<RequestResponsePair<TRequest, TResponse>> requestResponsePairs;
        private readonly string sourceName = string.Empty;
        private readonly string type = string.Empty;
        private string filename;
        private bool isRecordingEnabled;


        internal RequestResponseRecorder(string sourceName, string type)
        {
            this.sourceName = sourceName;
            this.type = type;
            this.requestResponsePairs = new List<RequestResponsePair<TRequest, TResponse>>();

            // Recording is fixed at construction; any value other than true, in any letter case,
            // leaves it off.
            var enableRecordingSetting = ConfigurationManager.AppSettings["EnableRecording"];

            if (!string.IsNullOrEmpty(enableRecordingSetting) && enableRecordingSetting.Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                isRecordingEnabled = true;
            }
        }

        internal void Record(TRequest request, TResponse response)
        {
            if (!isRecordingEnabled)
            {
                return;
            }

            this.requestResponsePairs.Add(new RequestResponsePair<TRequest, TResponse> { Request = request, Response = response });
        }

        internal void WriteFile()
        {
            if (!isRecordingEnabled)
            {
                return;
            }

            // The file name is chosen once and reused by later calls.
            PrepareFile(sourceName, type);

            WriteFileInternal();
        }

        private void PrepareFile(string source, string fileType)
        {
            if (string.IsNullOrEmpty(filename))
            {
                var now = DateTime.Now;
                // The local time is written as 17 digits (4 for the year, 2 each for month through
                // second, 3 for milliseconds), followed by _source_type.xml.
                filename = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}_{7}_{8}.xml", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond, source, fileType);

                var directory = GetDirectoryPath();

                try
                {
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
                catch (Exception)
                {
                    // If the directory cannot be created, recording is switched off for good, so
                    // this write and all later ones do nothing.
                    isRecordingEnabled = false;
                }

                filename = Path.Combine(directory, filename);
            }
        }

        private string GetDirectoryPath()
        {
            var path = string.Empty;

            var directory = ConfigurationManager.AppSettings["RecordingDirectory"];

            // A configured RecordingDirectory is used only if it already exists; otherwise the
            // files go to a fixed Recording folder under the user's local application data, which
            // is created when missing.
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
            {
                path = directory;
            }
            else
            {
                path = GetAppDataLocalDirectoryPath();
            }

            return path;
        }

        private string GetAppDataLocalDirectoryPath()
        {
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "TORDEREL", "E-Zahlungstransfer", "Recording");
        }

        private void WriteFileInternal()
        {
            if (!isRecordingEnabled)
            {
                return;
            }

            // The list is never cleared, so each WriteFile replaces the file with one XML document
            // holding all pairs so far.
            using (var writer = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                var serializer = new XmlSerializer(typeof(List<RequestResponsePair<TRequest, TResponse>>));
                serializer.Serialize(writer, this.requestResponsePairs);
            }
        }
    }

    /// <summary>
    /// Both members need a public get and set so that XmlSerializer can write and read them.
    /// </summary>
    public sealed class RequestResponsePair<TRequest, TResponse>
    {
        public TRequest Request { get; set; }

        public TResponse Response { get; set; }
    }
}
