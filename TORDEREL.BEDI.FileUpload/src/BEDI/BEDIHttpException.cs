/*
 * An exception used by BEDITools and BEDIModul that logs its message, and the inner exception when
 * given, to the FileUploadStarter logger as soon as it is constructed. Every throw site is
 * therefore logged, even if the exception is caught later.
 */
using System;
using TORDEREL.DMS.Exchange.Base.Logging;
using System.Text;
using System.IO;

namespace TORDEREL.BEDI
{
  /// <summary>
  /// Specialised exception thrown by BEDITools and BEDIModul.
  /// </summary>
  [Serializable()]
    internal class BEDIHttpException : Exception
  {
    private string convertStreamToString(Stream s)
    {
      // Reads the stream as UTF-7 line by line and joins the lines with no separator, so line
      // breaks are dropped.
      StreamReader sr=new StreamReader(s,System.Text.Encoding.UTF7);
      string tmp;
      StringBuilder sb=new StringBuilder();
      sb.Length=0;
      while((tmp=sr.ReadLine())!=null)
        sb.Append(tmp);
      return sb.ToString();
    }
    
    public BEDIHttpException(Exception e, string msg)
      : base(msg, e)
    {
      FileUploadStarter.getLogger().Log(msg, e);
    }

    public BEDIHttpException(string msg)
      : base(msg, null)
    {
      FileUploadStarter.getLogger().Log(msg);
    }
  }
}
