/*
 * Abstract base for loggers that filter messages by a configured level and hand accepted ones to
 * LogThis in a derived writer. The constructor reads Level and ExactLevelMatch for its domain
 * through LogManager. Every Log overload funnels into Log(int, string, Exception), and overloads
 * without a level use the default trace level of 40. The caller helpers walk the stack to name the
 * first method outside the logger's own namespace.
 */
using System;

using System.Reflection;
using System.Diagnostics;

namespace TORDEREL.DMS.Exchange.Base.Logging
{
	//-------------------------------------------------
	/// <summary>
	/// Base class for all logging facilities
	/// </summary>
	//-------------------------------------------------
	abstract class GenericWriter: ILogger 
	{
		/// <summary>
		/// Must be overwritten by derived logging facilities
		/// </summary>
		public abstract void LogThis( int iLevel, string sMsg, Exception ex );

		//-------------------------------------------------
		/// <summary>
		/// Initialize the logger
		/// </summary>
		//-------------------------------------------------
		public GenericWriter( string sDomain ) 
		{
			// Any conversion failure is swallowed. A non-numeric Level leaves the level at 0 and
			// skips reading ExactLevelMatch, so the writer is still constructed.
			try 
			{
				m_sDomain = sDomain;

				// We assume zero if no config node is found
				string sValue = GetConfigNodeValue( Nodes.Level );
				m_iLevel = sValue == "" ? 0 : Convert.ToInt32( sValue );

				// Exact level match per default disabled
				sValue = GetConfigNodeValue( Nodes.ExactLevelMatch );
				m_bExactLevelMatch = sValue == "" ? false : bool.Parse( sValue );
			} 

			catch ( Exception ) {}
		}

		//-------------------------------------------------
		/// <summary>
		/// Provide access to configuration nodes associated
		/// with the domain (if any)
		/// </summary>
		//-------------------------------------------------
		protected string GetConfigNodeValue( string sConfigNodeName )
		{
			// Without a domain no configuration is looked up, and the empty string makes the
			// constructor fall back to its defaults.
			if ( m_sDomain == null )
				return "";

			return LogManager.GetConfigNodeValue( m_sDomain, sConfigNodeName );
		}

		//-------------------------------------------------
		/// <summary>
		/// Get information about the calling method (the first calling 
		/// method, that is not from the logger framework itself, is 
		/// returned)
		/// </summary>
		//-------------------------------------------------
		protected MethodBase GetCallerInfo() 
		{
			try 
			{
				MethodBase mb = null;
				StackTrace stackTrace = new StackTrace( true );

				// Frame 0 is this method. Frames whose declaring type shares the runtime writer's
				// namespace are skipped, so a call made from the CancelProgress constructor in
				// TORDEREL.BEDI is reported as that constructor. Any exception during the walk
				// yields null.
				string sOwnNamespace = GetType().Namespace;
				for ( int i = 0; i < stackTrace.FrameCount; i++ ) 
				{
					mb = stackTrace.GetFrame( i ).GetMethod();
					if ( mb.DeclaringType.Namespace != sOwnNamespace )
						return mb;
				}
			} 
			catch ( Exception ) {}

			return null;
		}

		//-------------------------------------------------
		/// <summary>
		/// Retrieve some information about the calling 
		/// position in formatted form
		/// </summary>
		//-------------------------------------------------
		protected string GetFormattedCallerInfo() 
		{
			try 
			{
				// Timestamp is always written
				string s = DateTime.Now.ToString("T");

				// Caller informations are optional
				MethodBase mb = GetCallerInfo();
				if ( mb != null ) 
					s += " " + m_sDomain + " " + mb.DeclaringType.Name + "." + mb.Name;

				return s;
			} 
			catch ( Exception ) 
			{ 
				return "";
			}
		}

		public void Log() { Log( m_iDefaultTraceLevel, "", null ); }
		public void Log( string sMsg ) { Log( m_iDefaultTraceLevel, sMsg, null ); }
		public void Log( int iLevel ) { Log( iLevel, "", null ); }
		public void Log( int iLevel, string sMsg ) { Log( iLevel, sMsg, null ); }
		public void Log( LevTypes Level, string sMsg ) { Log( (int)Level, sMsg, null ); }
		public void Log( Exception ex ) { Log( m_iDefaultTraceLevel, "", ex ); }
		public void Log( string sMsg, Exception ex ) { Log( m_iDefaultTraceLevel, sMsg, ex ); }
		public void Log( LevTypes Level, string sMsg, Exception ex ) { Log( (int)Level, sMsg, ex ); }

		//-------------------------------------------------
		/// <summary>
		/// Convenience method to log a message or exception
		/// </summary>
		//-------------------------------------------------
		public void Log( int iLevel, string sMsg, Exception ex ) 
		{
			// Example with Level 30: normally messages at levels up to 30 pass and the default
			// level 40 is dropped; with ExactLevelMatch only level 30 passes. With Level 0, only
			// levels of 0 or below pass.
			if ( m_bExactLevelMatch && ( iLevel == m_iLevel ) )
				LogThis( iLevel, sMsg, ex );
			else if ( !m_bExactLevelMatch && ( iLevel <= m_iLevel ) )
				LogThis( iLevel, sMsg, ex );
		}

		//-------------------------------------------------
		/// <summary>
		/// Get the logging level
		/// </summary>
		//-------------------------------------------------
		public int Level 
		{
			get { return m_iLevel; }
		}

		//-------------------------------------------------
		/// <summary>
		/// Is logging enabled at all ?
		/// </summary>
		//-------------------------------------------------
		public bool Enabled 
		{
			// Log does not consult this property, so messages at level 0 or below are still
			// written when it returns false.
			get { return m_iLevel > 0; }
		}

		//-------------------------------------------------
		/// <summary>
		/// Get or set default trace level
		/// </summary>
		//-------------------------------------------------
		public int DefaultTraceLevel 
		{
			get { return m_iDefaultTraceLevel; }
			set { m_iDefaultTraceLevel = value; }
		}

		// Attributes
		private int m_iLevel = 0;
		private int m_iDefaultTraceLevel = (int)LevTypes.General;
		protected string m_sDomain = null;
		private bool m_bExactLevelMatch = false;
		private GenericWriter() {} // Defensify
	} // GenericWriter class

}
