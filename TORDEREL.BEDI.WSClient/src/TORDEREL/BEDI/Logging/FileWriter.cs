using System;
using System.IO;
using System.Diagnostics;

namespace TORDEREL.BEDI.Logging
{
	/// <summary>
	/// P4BWL4BediOnliner.FileWriter
	/// </summary>
	internal class FileWriter : GenericWriter
	{
		#region Public Constructors/Destructors
		/// <summary>
		/// FileWriter Class Constructor
		/// </summary>
		public FileWriter()
		{
			try
			{
				// Initialize logging file name to Temp-Directory (i.e. C:\Temp\BediWS.log)
				m_sFile = System.IO.Path.GetTempPath() + "BediWS.log";
			}
			catch (Exception)
			{
			}
		}
		#endregion // PublicConstructors/Destructors

		#region Private Variables
		//This is the file we'll write to.
		private string m_sFile;
		private object _lockFWObject = new Object();
		#endregion // Private Variables

		#region Public Functions

		/// <summary>
		/// Logs the message to the log file
		/// </summary>
		/// <param name="iLevel">Level/Type of Log; see LevTypes for available values</param>
		/// <param name="sMsg">The Message to be Logged</param>
		/// <param name="ex">Exception to be logged</param>
		public override void LogThis(int iLevel, string sMsg, Exception ex)
		{
			// Append Exception Message to original Msg if given
			string sMessage = sMsg;
			if (ex != null)
			{
				if (sMessage.Length > 0)
				{
					sMessage += " - ";
				}
				sMessage += "Exception: " + ex.Message;
			}

			WriteLine("{" + GetFormattedCallerInfo() + "} " + sMessage);
		}
		#endregion // Public Functions

		#region Private Functions
		private void WriteLine(string sMsg)
		{
			lock (_lockFWObject)	// only one writer at a time
			{
				using (StreamWriter Logwriter = File.AppendText(m_sFile))
				{
					Logwriter.WriteLine(sMsg);
				}
				Trace.Write(sMsg + "\n");
			}
		}
		#endregion // Private Functions
	}
}
