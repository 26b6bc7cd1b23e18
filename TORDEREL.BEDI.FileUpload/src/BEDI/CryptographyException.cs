/*
 * Exception with two constructors: one wraps a cause and logs it with the message, the other logs
 * only the message as an error.
 */
using System;
using TORDEREL.DMS.Exchange.Base.Logging;
namespace TORDEREL.BEDI {
	[Serializable]
	class CryptographyException : Exception 
	{
		ILogger logger = LogManager.GetLogger();
		public CryptographyException (Exception e, String msg) : base (msg, e) 
		{
			logger.Log(msg, e);
		}	
		public CryptographyException (string msg) : base (msg) 
		{
			logger.Log(LevTypes.Error, msg);
		}	
	}
}
