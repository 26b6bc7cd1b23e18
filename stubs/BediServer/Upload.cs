// Stand-in for the BEDI server's upload address (see Server.cs).
using System.Net;

namespace BediServer
{
    internal static class Upload
    {
        /// <summary>Answers a request for the upload address; false when the path is not its own.</summary>
        public static bool Handle(Server server, HttpListenerContext context)
        {
            return false;
        }
    }
}
