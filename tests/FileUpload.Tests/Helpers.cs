using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using TORDEREL.BEDI;
using Xunit;

// The tests share RDSUpload.ini and TORDEREL.BEDI.Log.xml in MyComponent's folder: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileUpload.Tests
{
    /// <summary>
    /// Answers the modal dialogs the code opens (message boxes, file dialogs): a WinForms timer on the
    /// calling thread hands each open form but the kept ones to answer (default: its accept button, OK).
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        public readonly List<string> Titles = new List<string>();

        public Dialogs(Action<Form> answer = null, params Form[] keep)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (Array.IndexOf(keep, form) >= 0)
                        continue;
                    Titles.Add(form.Text);
                    (answer ?? (f => f.AcceptButton.PerformClick()))(form);
                    return;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>Component folder files and fresh AppDomains (the component caches ini, logger and HttpTransfer per process).</summary>
    internal static class Component
    {
        public static string File(string name)
        {
            return Path.Combine(MyComponent.Instance.ConfigPath, name);
        }

        public static T InNewDomain<T>() where T : MarshalByRefObject
        {
            AppDomain domain = AppDomain.CreateDomain("test-" + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
            return (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bedi-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>The BEDI stand-in (stubs/BediServer) on a free port of 127.0.0.1.</summary>
    public sealed class StandIn : IDisposable
    {
        public readonly BediServer.Server Server;

        public StandIn()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new BediServer.Server(port, Component.TempDir());
            Server.Start();
        }

        public string UploadUrl { get { return Server.BaseUrl + "ibw/servlet/Upload"; } }

        public void Dispose()
        {
            Server.Dispose();
            System.IO.File.Delete(Component.File("RDSUpload.ini"));
            Directory.Delete(Server.Folder, true);
        }
    }
}
