using System;
using System.Diagnostics;
using System.Reflection;

namespace TORDEREL.BEDI.Logging
{

	/// <summary>
	/// Base class for StdoutWriter and FileWriter
	/// </summary>
	internal abstract class GenericWriter : ILogger
	{
		#region Protected Functions
		protected MethodBase GetCallerInfo()
		{
			try
			{
				// Initialize MethodBase Object to null
				MethodBase oMB = null;

				// Initialize StackTrace Object
				StackTrace stackTrace = new StackTrace(true);

				// Get current NameSpace excluding method name
				string sMyNameSpace = this.GetType().Namespace;

				// Loop through stack
				for (int i = 0; i < stackTrace.FrameCount; i++)
				{
					// Get Current MethodBase Object from Stack
					oMB = stackTrace.GetFrame(i).GetMethod();

					// Ignore if current NameSpace equals name of NameSpace calling this function 
					if (oMB.DeclaringType.Namespace != sMyNameSpace)
					{
						return oMB;
					}
				}
			}
			catch (Exception)
			{
			}

			return null;
		}

		protected string GetFormattedCallerInfo()
		{
			try
			{
				// TraceTimeStamp for default output in EventViewer/stdout etc.
				string sTimeStamp = DateTime.Now.ToString("T");

				// Get callerInfo
				MethodBase callerInfo = GetCallerInfo();
				if (callerInfo != null)
				{
					// Formattedoutput for EventViewer/stdout etc. --> format: (time) class.function
					sTimeStamp += " " + callerInfo.DeclaringType.Name + "." + callerInfo.Name;
				}

				return sTimeStamp;
			}
			catch (Exception)
			{
				return "";
			}
		}
		#endregion // Protected Functions

		#region IBediOnliner Member
		private int m_iDefaultTraceLevel = (int) LevTypes.General;

		/// <summary>
		/// Logging main function to be overwritten
		/// </summary>
		/// <param name="iLevel">MessageLevel as given by P4BWL4BediOnliner.LevTypes</param>
		/// <param name="sMsg">Message that should be shown</param>
		/// <param name="ex">Exception that should be logged</param>
		public abstract void LogThis(int iLevel, string sMsg, Exception ex);
		#endregion // P4BWL4BediOnliner.IBediOnliner Member

		#region for leagcy support
		#region Public Functions
		// Und noch mal der Wrapper für das Einzelsatzlog, das ja auch Exceptions
		// logt. In der Originalsprache wäre es wohl ein überladener Konstruktor.
		//
		/// <summary>
		/// LogDefault
		/// </summary>
		public void Log()
		{
			Log(m_iDefaultTraceLevel, "", null);
		}
		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="sMsg">string Message to log</param>
		public void Log(string sMsg)
		{
			Log(m_iDefaultTraceLevel, sMsg, null);
		}
		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="iLevel">Tracelevel to log</param>
		public void Log(int iLevel)
		{
			Log(iLevel, "", null);
		}
		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="iLevel">Tracelevel to log</param>
		/// <param name="sMsg">string Message to log</param>
		public void Log(int iLevel, string sMsg)
		{
			Log(iLevel, sMsg, null);
		}

		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="Level">Tracelevel(enum) to log</param>
		/// <param name="sMsg">string Message to log</param>
		public void Log(LevTypes Level, string sMsg)
		{
			Log((int) Level, sMsg, null);
		}
		// und nun für das Verarbeitungslog
		//
		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="ex">Exception to log</param>
		public void Log(Exception ex)
		{
			Log(m_iDefaultTraceLevel, "", ex);
		}
		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="sMsg">string Message to log</param>
		/// <param name="ex">Exception to log</param>
		public void Log(string sMsg, Exception ex)
		{
			Log(m_iDefaultTraceLevel, sMsg, ex);
		}

		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="Level">Tracelevel(enum) to log</param>
		/// <param name="sMsg">string Message to log</param>
		/// <param name="ex">Exception to log</param>
		public void Log(LevTypes Level, string sMsg, Exception ex)
		{
			Log((int) Level, sMsg, ex);
		}
		/// <summary>
		/// f_Belege - Beliebige Belege-Aktivitäten
		/// </summary>
		/// <param name="iLevel">Tracelevel to log</param>
		/// <param name="sMsg">string Message to log</param>
		/// <param name="ex">Exception to log</param>
		public void Log(int iLevel, string sMsg, Exception ex)
		{
			LogThis(iLevel, sMsg, ex);
		}
		#endregion // Public Functions 
		#endregion // for leagcy support

		#region Public Properties
		// LogThis writes every level, so all levels up to Debug are active
		private int m_iLevel = (int) LevTypes.Debug;

		/// <summary>
		/// Current Logging-Level
		/// </summary>
		public int Level
		{
			get { return m_iLevel; }
		}

		/// <summary>
		/// Says, whether logging is active for the current logging level
		/// this makes sense, if senseless parameter computations may be avoided
		/// </summary>
		public bool Enabled
		{
			get { return (m_iLevel > 0); }
		}

		/// <summary>
		/// Default Tracelevel a "Log" will be done if no tracelevel given.
		/// </summary>
		public int DefaultTraceLevel
		{
			get
			{
				return m_iDefaultTraceLevel;
			}
			set
			{
				m_iDefaultTraceLevel = value;
			}
		}
		#endregion // Public Properties
	}
}
