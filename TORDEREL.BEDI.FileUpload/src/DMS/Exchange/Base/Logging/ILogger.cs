/*
 * What every logger of the component offers: the eight Log overloads, the configured level, whether
 * logging is on at all, and the level used by the overloads without one. LevTypes names the levels:
 * a message passes when its level is at most the configured one, so a lower number is more severe.
 * Writers names the Type values a Writer element of TORDEREL.BEDI.Log.xml may take.
 */
using System;

namespace TORDEREL.DMS.Exchange.Base.Logging
{
	/// <summary>
	/// Schnittstelle aller Logger
	/// </summary>
	public interface ILogger
	{
		void Log();
		void Log( string sMsg );
		void Log( int iLevel );
		void Log( int iLevel, string sMsg );
		void Log( LevTypes Level, string sMsg );
		void Log( Exception ex );
		void Log( string sMsg, Exception ex );
		void Log( LevTypes Level, string sMsg, Exception ex );
		int Level { get; }
		bool Enabled { get; }
		int DefaultTraceLevel { get; set; }
	}

	/// <summary>
	/// Log-Level; der Standard-Level 40 (General) entspricht den Log-Aufrufen ohne Level.
	/// </summary>
	public enum LevTypes
	{
		Error       = 10,
		Warning     = 20,
		Information = 30,
		General     = 40,
		Debug       = 50
	}

	/// <summary>
	/// Ausgabeziele (Attribut Type des Writer-Elements)
	/// </summary>
	public enum Writers
	{
		DebugTrace,
		File,
		EventLog
	}
}
