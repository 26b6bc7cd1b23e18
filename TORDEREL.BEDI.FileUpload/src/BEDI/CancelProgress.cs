/*
 * Exception that, as soon as it is constructed, writes its message to the shared logger at
 * information level.
 */
using TORDEREL.DMS.Exchange.Base.Logging;
using System;
namespace TORDEREL.BEDI
{
	[Serializable]
	class CancelProgress : Exception
	{
		ILogger logger = TORDEREL.DMS.Exchange.Base.Logging.LogManager.GetLogger();
		public CancelProgress (string msg) : base (msg)
		{
			logger.Log (LevTypes.Information, msg);
		}
	}
}
