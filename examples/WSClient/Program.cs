// Example for TORDEREL.BEDI.WSClient: queries the rights (atom ids 1, 2 and 3) and the document types of an
// advisor and client from the BEDI web service (App.config, key BediWSUrl) and prints them.
// Usage: WSClient.exe ADVISOR CLIENT
using System;
using TORDEREL.BEDI;
using BEDI.BWS;

namespace WSClientExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: WSClient.exe ADVISOR CLIENT");
                return 2;
            }
            IBwWSClient client = new IBwWSClient();
            try
            {
                foreach (int atomId in new[] { 1, 2, 3 })
                {
                    TORechteInfo right = client.rechteInfoAbfragen(args[0], args[1], atomId);
                    Console.WriteLine("Recht {0}: {1}", atomId, right._atomRecht.HasValue ? right._atomRecht.ToString() : "keins");
                }
                foreach (TOBelegtyp type in client.getTOBelegTypen(args[0], args[1]))
                    Console.WriteLine("Belegtyp {0}: {1}", type.id, type.bezeichnung);
                return 0;
            }
            catch (BEDIHttpException e)
            {
                Console.WriteLine("Fehler: " + e.Message);
                return 1;
            }
        }
    }
}
