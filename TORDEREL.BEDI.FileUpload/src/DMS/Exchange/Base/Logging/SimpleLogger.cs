/*
 * The logger handed out when logging is off or not configured: it accepts every call and writes
 * nothing. Its level is 0, so Enabled is false.
 */
using System;

namespace TORDEREL.DMS.Exchange.Base.Logging
{
	/// <summary>
	/// Logger ohne Ausgabe
	/// </summary>
	public class SimpleLogger: ILogger 
	{
		private int m_iDefaultTraceLevel = (int)LevTypes.General;

		public SimpleLogger() 
		{
		}

		public void Log() {}
		public void Log( string sMsg ) {}
		public void Log( int iLevel ) {}
		public void Log( int iLevel, string sMsg ) {}
		public void Log( LevTypes Level, string sMsg ) {}
		public void Log( Exception ex ) {}
		public void Log( string sMsg, Exception ex ) {}
		public void Log( LevTypes Level, string sMsg, Exception ex ) {}

		public int Level 
		{
			get { return 0; }
		}

		public bool Enabled 
		{
			get { return false; }
		}

		public int DefaultTraceLevel 
		{
			get { return m_iDefaultTraceLevel; }
			set { m_iDefaultTraceLevel = value; }
		}
	}
}
