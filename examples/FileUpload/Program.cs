// Example for the BEDI upload component (TORDEREL.BEDI.FileUpload): uploads one zip for an advisor and a client.
//   FileUploadExample.exe ZIP BERATER MANDANT [PORT]
// Writes RDSUpload.ini into the component's folder (MyComponent) with the URL of the BEDI server on
// 127.0.0.1:PORT (default 8085, the stand-in stubs/BediServer) and prints DoRDSZipFileToBEDI's result.
using System;
using System.IO;
using TORDEREL.BEDI;

namespace FileUploadExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: FileUploadExample.exe ZIP BERATER MANDANT [PORT]");
                return 2;
            }
            string port = args.Length > 3 ? args[3] : "8085";
            File.WriteAllText(Path.Combine(MyComponent.Instance.ConfigPath, "RDSUpload.ini"),
                "[BEDI]\r\nURL=http://127.0.0.1:" + port + "/ibw/servlet/Upload\r\n");

            int result = new FileUploadStarter().DoRDSZipFileToBEDI(args[1], args[2], Path.GetFullPath(args[0]), 1, 1, "", "", "");
            Console.WriteLine(result);
            return result == 0 ? 0 : 1;
        }
    }
}
