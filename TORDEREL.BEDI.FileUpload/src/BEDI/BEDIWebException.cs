/*
 * Exception that logs the bare message as an error, while its own Message carries a "WebException:
 * " prefix.
 */
using TORDEREL.DMS.Exchange.Base.Logging;
using System;
namespace TORDEREL.BEDI {
	[Serializable]
	public class BEDIWebException : Exception 
	{
		private ILogger logger = LogManager.GetLogger ();
		BEDIWebException () {	}
		public BEDIWebException (string msg) : base ("WebException: " + msg) 
		{
			logger.Log(LevTypes.Error, msg);
		}	
	}
}
