/*
 * Reads the user-authentication certificate from a smart card after the PIN has been cached. It
 * keeps the certificate in a static field shared by all instances and by getSmartcardID. The first
 * access through Certificate or getSmartcardID reads the card, and Reset clears the field so the
 * next access reads it again.
 */
using System;
using System.Security.Cryptography.X509Certificates;



namespace TORDEREL.BEDI
{
  /// <summary>
  /// Summary description for Certifications.
  /// </summary>
  internal class Certifications
  {
    public Certifications()
    {
    }

    static private X509Certificate theX509Certificate;

    public void Reset()
    {
      lock (this)
      {
        theX509Certificate = null;
      }
    }

    public X509Certificate Certificate
    {
      get
      {
        if (theX509Certificate == null)
          theX509Certificate = CreateCertificate();
        return theX509Certificate;
      }
    }

    static private X509Certificate CreateCertificate()
    {
      try
      {
        // Pin prüfen/abtippen
        CheckPin();

        byte[] pbEncoded = null;
        // The card read comes only after CheckPin succeeded; any failure in either step becomes a
        // CryptographyException with IoNoCertificate.
        ScFunction.ScFunctionUse.ReadCertificates(
          ScFunction.CertificateHierarchies.UserAuth, ScFunction.CertificateTypes.None, ScFunction.CertificateStructVersions.SignaturVersionEgal, false, null, out pbEncoded);
        X509Certificate cert = new X509Certificate(pbEncoded);

        return cert;
      }
      catch (Exception ex)
      {
        throw new CryptographyException(ex, MessageIDs.IoNoCertificate); 
      }
    }

    static public string getSmartcardID()
    {
     
      string smartcardID = null;

      if (theX509Certificate == null)
        theX509Certificate = CreateCertificate();  

      String name = theX509Certificate.GetName();
      int serialNumberIndex = name.IndexOf("SERIALNUMBER");
      
      if (serialNumberIndex > 0)
      {
        // Skips "SERIALNUMBER" and one more character (13 in all) and takes the 20 after them. The
        // result is null when the name lacks that text or starts with it.
        smartcardID = name.Substring(serialNumberIndex + 13, 20);
      }
      
      return smartcardID;

    }

    static public void CheckPin()
    {
      try
      {
        int result = ScFunction.ScFunctionUse.SetPinInCache();
        // Any non-zero result from the card call counts as failure; the inner throw is caught
        // below and wrapped again.
        if (result != 0)
          throw new CryptographyException(MessageIDs.IoNoCertificate);
      
      }
      catch (Exception e)
      {
        throw new CryptographyException(e, MessageIDs.IoNoCertificate);
      }
    }

  }
}
