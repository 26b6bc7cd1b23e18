/*
 * Exception that writes its message to the shared logger as a warning when it is constructed.
 */
using TORDEREL.DMS.Exchange.Base.Logging;
using System;
namespace TORDEREL.BEDI {
	[Serializable]
	public class BEDITimeOutProgress : Exception
	{
		private ILogger logger = LogManager.GetLogger ();

		public BEDITimeOutProgress (string msg) : base (msg)
		{
			logger.Log (LevTypes.Warning, msg);
		}
	}	
}
