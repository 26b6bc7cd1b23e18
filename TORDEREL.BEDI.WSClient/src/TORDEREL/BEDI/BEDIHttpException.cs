using System;
using TORDEREL.BEDI.Logging;

namespace TORDEREL.BEDI
{
	/// <summary>
	/// BEDIHttpException - Exception class
	/// </summary>
	[Serializable()]
	public class BEDIHttpException : Exception 
	{

		// Constructor
		/// <summary>
		/// Construct a BEDIHttpException with a Message and a nested exception
		/// </summary>
		/// <param name="e">Nested Exception (WebException)</param>
		/// <param name="msg">Message</param>
		public BEDIHttpException(Exception e, string msg) : base(msg, e)
		{
			LogFile.getLogger().Log(msg, e);
		}

		/// <summary>
		/// Construct a BEDIHttpException with a Message and a nested exception
		/// </summary>
		/// <param name="msg">Message</param>
		public BEDIHttpException(string msg) : base(msg, null)
		{
			LogFile.getLogger().Log(msg);
		}
	}
}
