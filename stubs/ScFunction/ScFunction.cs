// Stand-in for ScFunction, the smart-card library of the BEDI components (a device, not rebuilt here).
// "The card" is the DER certificate card.cer beside this assembly; the PIN is always taken as cached.
using System;
using System.IO;

namespace ScFunction
{
    public enum CertificateHierarchies { UserAuth }

    public enum CertificateTypes { None }

    public enum CertificateStructVersions { SignaturVersionEgal }

    public static class ScFunctionUse
    {
        /// <summary>0 when the PIN is in the cache (the stand-in's card needs none).</summary>
        public static int SetPinInCache()
        {
            return 0;
        }

        /// <summary>Reads the DER-encoded certificate of the card; throws when no card (file) is there.</summary>
        public static int ReadCertificates(CertificateHierarchies hierarchy, CertificateTypes type,
            CertificateStructVersions version, bool withPassword, string password, out byte[] encoded)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(ScFunctionUse).Assembly.Location), "card.cer");
            encoded = File.ReadAllBytes(file);
            return 0;
        }
    }
}
