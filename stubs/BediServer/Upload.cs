// Stand-in for the BEDI server's upload address (see Server.cs): the servlet to which the upload
// component (HttpTransfer, MultipartForm) posts a file with its form fields as multipart/form-data.
// GET answers the redirect probe (200, no redirect). POST notes the request in upload.log, checks
// the fields, keeps the file and its fields below the server's folder (BERATER/MANDANT/GUID.ext and
// GUID.txt) and answers "BEDI;error;documents;processed;guid;info..." computed from what it got:
// documents = entries in the zip, processed = those it could read, <br> for line breaks in the
// info texts. Only a request with AUSWERTUNG=FU in its query gets that line; any other gets the same
// result as an HTML page. Every answer sets a session cookie (upload.log notes the cookies a post
// sends). Texts use the charset of the form.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace BediServer
{
    internal static class Upload
    {
        public const string UploadPath = "/ibw/servlet/Upload";

        private static readonly object logLock = new object();

        /// <summary>Answers a request for the upload address; false when the path is not its own.</summary>
        public static bool Handle(Server server, HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (request.Url.AbsolutePath != UploadPath)
                return false;
            HttpListenerResponse response = context.Response;
            response.AppendCookie(new Cookie("JSESSIONID", Guid.NewGuid().ToString("N"), "/"));
            if (request.HttpMethod != "POST")
            {
                Html.Write(response, 200, "text/html", "<html><body><h1>BEDI-Upload</h1><p>Bereit.</p></body></html>");
                return true;
            }

            Dictionary<string, string> fields = new Dictionary<string, string>();
            string fileName;
            byte[] file;
            Encoding encoding = ReadForm(request, fields, out fileName, out file);
            lock (logLock)
                File.AppendAllText(Path.Combine(server.Folder, "upload.log"), string.Format("{0:s} BERATER={1} MANDANT={2} ibw_auftrag_guid={3} file={4} bytes={5} cookie={6}\n",
                    DateTime.Now, Field(fields, "BERATER"), Field(fields, "MANDANT"), Field(fields, "ibw_auftrag_guid"), fileName, file == null ? 0 : file.Length, request.Headers["Cookie"]));

            string[] reply = Answer(server, fields, fileName, file);
            string body;
            string contentType;
            if (request.QueryString["AUSWERTUNG"] == "FU")
            {
                body = string.Join(";", reply);
                contentType = "text/plain";
            }
            else
            {
                StringBuilder html = new StringBuilder("<html><body><h1>BEDI-Upload</h1>");
                html.AppendFormat("<p>Fehler: {0}, Belege: {1}, verarbeitet: {2}</p>", reply[1], reply[2], reply[3]);
                for (int i = 5; i < reply.Length; i++)
                    html.Append("<p>" + WebUtility.HtmlEncode(reply[i]).Replace("&lt;br&gt;", "<br>") + "</p>");
                body = html.Append("</body></html>").ToString();
                contentType = "text/html";
            }
            byte[] bytes = encoding.GetBytes(body);
            response.StatusCode = 200;
            response.ContentType = contentType + "; charset=" + encoding.WebName;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
            return true;
        }

        private static string Field(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>The reply's fields; an error number and a text when the upload cannot be taken.</summary>
        private static string[] Answer(Server server, Dictionary<string, string> fields, string fileName, byte[] file)
        {
            string guid = Field(fields, "ibw_auftrag_guid") ?? "";
            foreach (string name in new string[] { "BERATER", "MANDANT", "ANWKZ", "ibw_auftrag_typ", "ibw_auftrag_guid" })
            {
                if (string.IsNullOrEmpty(Field(fields, name)))
                    return Reply(1, 0, 0, guid, "Das Feld " + name + " fehlt.");
            }
            long number;
            foreach (string name in new string[] { "BERATER", "MANDANT", "ibw_auftrag_typ" })
            {
                if (!long.TryParse(fields[name], out number) || number < 0)
                    return Reply(2, 0, 0, guid, "Das Feld " + name + " ist keine Zahl: " + fields[name]);
            }
            Guid parsed;
            if (!Guid.TryParse(guid, out parsed))
                return Reply(3, 0, 0, guid, "Das Feld ibw_auftrag_guid ist keine GUID: " + guid);
            if (file == null)
                return Reply(4, 0, 0, guid, "Es wurde keine Datei übertragen.");

            int documents = 1;
            int processed = 1;
            List<string> infos = new List<string>();
            if (Field(fields, "ibw_upload_zip1") == "1")
            {
                documents = 0;
                processed = 0;
                try
                {
                    using (ZipArchive zip = new ZipArchive(new MemoryStream(file), ZipArchiveMode.Read))
                    {
                        foreach (ZipArchiveEntry entry in zip.Entries)
                        {
                            if (entry.Name.Length == 0)
                                continue;
                            documents++;
                            try
                            {
                                using (Stream stream = entry.Open())
                                    stream.CopyTo(Stream.Null);
                                processed++;
                            }
                            catch (InvalidDataException)
                            {
                                infos.Add("Beleg " + entry.FullName + " ist nicht lesbar.");
                            }
                        }
                    }
                }
                catch (InvalidDataException)
                {
                    return Reply(5, 0, 0, guid, "Die Datei " + fileName + " ist kein lesbares ZIP-Archiv.");
                }
            }

            // Kept as BERATER/MANDANT/GUID.ext with its fields in GUID.txt
            string folder = Path.Combine(server.Folder, fields["BERATER"], fields["MANDANT"]);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, guid + Path.GetExtension(fileName)), file);
            StringBuilder text = new StringBuilder("file=" + fileName + "\n");
            foreach (KeyValuePair<string, string> field in fields)
                text.Append(field.Key + "=" + field.Value + "\n");
            File.WriteAllText(Path.Combine(folder, guid + ".txt"), text.ToString());

            infos.Insert(0, "Datei " + fileName + " für Berater " + fields["BERATER"] + ", Mandant " + fields["MANDANT"]
                + " gespeichert.<br>" + processed + " von " + documents + " Belegen verarbeitet.");
            return Reply(0, documents, processed, guid, infos.ToArray());
        }

        private static string[] Reply(int error, int documents, int processed, string guid, params string[] infos)
        {
            List<string> reply = new List<string> { "BEDI", error.ToString(), documents.ToString(), processed.ToString(), guid };
            foreach (string info in infos)
                reply.Add(info.Replace(";", ",").Replace("\n", "<br>"));
            return reply.ToArray();
        }

        /// <summary>Reads the multipart form into fields and the one file; returns the form's charset.</summary>
        private static Encoding ReadForm(HttpListenerRequest request, Dictionary<string, string> fields, out string fileName, out byte[] file)
        {
            fileName = null;
            file = null;
            byte[] body;
            using (MemoryStream buffer = new MemoryStream())
            {
                // CR LF first, so that every delimiter, the first one too, is CR LF "--" boundary
                buffer.Write(new byte[] { 13, 10 }, 0, 2);
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            Encoding latin1 = Encoding.GetEncoding(28591);
            string contentType = request.ContentType ?? "";
            int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (!contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) || at < 0)
                return Encoding.GetEncoding(1252);
            byte[] delimiter = latin1.GetBytes("\r\n--" + contentType.Substring(at + 9).Trim('"', ' '));

            // Parts as (header, start, length); "--" after a delimiter ends the form
            List<Tuple<string, int, int>> parts = new List<Tuple<string, int, int>>();
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0 && pos + delimiter.Length + 2 <= body.Length && body[pos + delimiter.Length] != '-')
            {
                int start = pos + delimiter.Length + 2;
                int headerEnd = IndexOf(body, latin1.GetBytes("\r\n\r\n"), start);
                int next = headerEnd < 0 ? -1 : IndexOf(body, delimiter, headerEnd + 4);
                if (next < 0)
                    break;
                parts.Add(Tuple.Create(latin1.GetString(body, start, headerEnd - start), headerEnd + 4, next - headerEnd - 4));
                pos = next;
            }

            Encoding encoding = Encoding.GetEncoding(1252);
            foreach (Tuple<string, int, int> part in parts)
            {
                string charset = Parameter(part.Item1, "charset=");
                if (charset != null)
                    encoding = Encoding.GetEncoding(charset);
            }
            foreach (Tuple<string, int, int> part in parts)
            {
                string header = encoding.GetString(latin1.GetBytes(part.Item1));
                string name = Parameter(header, "name=");
                string partFile = Parameter(header, "filename=");
                if (partFile != null)
                {
                    fileName = Path.GetFileName(partFile);
                    file = new byte[part.Item3];
                    Array.Copy(body, part.Item2, file, 0, part.Item3);
                }
                else if (name != null)
                    fields[name] = encoding.GetString(body, part.Item2, part.Item3);
            }
            return encoding;
        }

        /// <summary>The value after key (quoted or up to ';' or the line's end), or null.</summary>
        private static string Parameter(string header, string key)
        {
            int at = -1;
            for (int i = header.IndexOf(key, StringComparison.OrdinalIgnoreCase); i >= 0; i = header.IndexOf(key, i + 1, StringComparison.OrdinalIgnoreCase))
            {
                if (i == 0 || header[i - 1] == ' ' || header[i - 1] == ';')
                {
                    at = i + key.Length;
                    break;
                }
            }
            if (at < 0)
                return null;
            if (at < header.Length && header[at] == '"')
                return header.Substring(at + 1, header.IndexOf('"', at + 1) - at - 1);
            int end = header.IndexOfAny(new char[] { ';', '\r', '\n' }, at);
            return (end < 0 ? header.Substring(at) : header.Substring(at, end - at)).Trim();
        }

        /// <summary>Position of needle in haystack from start, or -1.</summary>
        private static int IndexOf(byte[] haystack, byte[] needle, int start)
        {
            for (int i = start; i <= haystack.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j])
                    j++;
                if (j == needle.Length)
                    return i;
            }
            return -1;
        }
    }
}
