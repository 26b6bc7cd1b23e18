// Stand-in for the BEDI server (the tax office's filing service): an HTTP program on 127.0.0.1.
// It serves the upload address (Upload.cs) and the BEDI web service (WebService.cs). Started as a
// program ("BediServer.exe PORT [FOLDER]") for the examples, and in-process by the tests.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace BediServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Listens on http://127.0.0.1:PORT/; uploads are kept below folder.</summary>
        public Server(int port, string folder)
        {
            Port = port;
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
            listener.Prefixes.Add(BaseUrl);
        }

        public int Port { get; private set; }

        public string Folder { get; private set; }

        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                if (!WebService.Handle(this, context) && !Upload.Handle(this, context))
                    Html.Error(context.Response, 404, "Not found: " + context.Request.Url.AbsolutePath);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { Html.Error(context.Response, 500, e.Message); } catch (Exception) { }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            string folder = args.Length > 1 ? args[1] : "bedi-data";
            using (Server server = new Server(port, folder))
            {
                server.Start();
                Console.WriteLine("BEDI stand-in on " + server.BaseUrl + ", folder " + server.Folder);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }

    internal static class Html
    {
        public static void Error(HttpListenerResponse response, int status, string text)
        {
            Write(response, status, "text/html", "<html><body><h1>" + status + "</h1><p>" + WebUtility.HtmlEncode(text) + "</p></body></html>");
        }

        public static void Write(HttpListenerResponse response, int status, string contentType, string body)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
