// Stand-in for the BEDI web service (SOAP) (see Server.cs).
using System.Net;

namespace BediServer
{
    internal static class WebService
    {
        /// <summary>Answers a request for the service address; false when the path is not its own.</summary>
        public static bool Handle(Server server, HttpListenerContext context)
        {
            return false;
        }
    }
}
