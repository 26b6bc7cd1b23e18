/*
 * Exception that wraps a cause and, on construction, logs the message together with that cause.
 */
using System;
using TORDEREL.DMS.Exchange.Base.Logging;
namespace TORDEREL.BEDI {
	[Serializable]
	class CantReadCookiesException : Exception 
	{
		ILogger logger = LogManager.GetLogger();

		public CantReadCookiesException (Exception e, String msg)  : base(msg, e) 
		{
			logger.Log(msg, e);
		}	
	}
}
