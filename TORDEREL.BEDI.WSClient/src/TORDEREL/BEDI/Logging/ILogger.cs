using System;

namespace TORDEREL.BEDI.Logging
{
	/// <summary>
	/// Schnittstelle der Logger (implementiert von GenericWriter)
	/// </summary>
	public interface ILogger
	{
		/// <summary>
		/// Logging main function
		/// </summary>
		/// <param name="iLevel">MessageLevel as given by LevTypes</param>
		/// <param name="sMsg">Message that should be shown</param>
		/// <param name="ex">Exception that should be logged</param>
		void LogThis(int iLevel, string sMsg, Exception ex);

		void Log();
		void Log(string sMsg);
		void Log(int iLevel);
		void Log(int iLevel, string sMsg);
		void Log(LevTypes Level, string sMsg);
		void Log(Exception ex);
		void Log(string sMsg, Exception ex);
		void Log(LevTypes Level, string sMsg, Exception ex);
		void Log(int iLevel, string sMsg, Exception ex);

		/// <summary>
		/// Current Logging-Level
		/// </summary>
		int Level { get; }

		/// <summary>
		/// Says, whether logging is active for the current logging level
		/// </summary>
		bool Enabled { get; }

		/// <summary>
		/// Default Tracelevel a "Log" will be done if no tracelevel given.
		/// </summary>
		int DefaultTraceLevel { get; set; }
	}
}
