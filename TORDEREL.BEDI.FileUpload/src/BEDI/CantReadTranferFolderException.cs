/*
 * Exception that wraps a cause and logs both the message and the cause as soon as it is built.
 */
using System;
using TORDEREL.DMS.Exchange.Base.Logging;
namespace TORDEREL.BEDI {
	[Serializable]
	class CantReadTranferFolderException : Exception 
	{
		ILogger logger = LogManager.GetLogger();
		public CantReadTranferFolderException(Exception e, String msg) 
			: base(msg, e) 
		{
			logger.Log(msg, e);
		}	
	}
}
