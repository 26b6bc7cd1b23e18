/*
 * File-backed logger that appends each accepted message as one line to a text file. The
 * constructor resolves the folder from the LogFilePath setting: empty or @UserTemp@ means the user
 * temp folder, and @LogPath@ means MyComponent.Instance.LogPath. The file name comes from
 * LogFileName, with a fixed default. A header then records the constructing caller, the runtime
 * version and the config file.
 */
using System;
using System.Reflection;
using System.IO;
using TORDEREL.BEDI;

namespace TORDEREL.DMS.Exchange.Base.Logging
{
	//-------------------------------------------------
	internal class FileWriter: GenericWriter 
	{
		private string m_sFile = null;
		//-------------------------------------------------
		public FileWriter( string sDomain ) : base( sDomain ) 
		{
			// Failures anywhere in this setup are swallowed, so construction succeeds even when
			// the header could not be written.
			try 
			{
				// 1. LogFilePath
				string sPath = GetConfigNodeValue( "LogFilePath" );
				if ( sPath == "" )
					sPath = "@UserTemp@"; // Wenn nicht angegeben nehmen wir die UserTemp-Einstellung
				
				if ( sPath == "@UserTemp@" )
					sPath = Path.GetTempPath();

                if ( sPath == "@LogPath@" )
                    sPath = MyComponent.Instance.LogPath;


				// 2. LogFileName
				string sFileName = GetConfigNodeValue( "LogFileName" );
				if ( sFileName == "" )
					sFileName = "TORDEREL.BEDI.txt";

				// 3. Compose file name to be used
				this.m_sFile = Path.Combine( sPath, sFileName );

				// Inform logfile by writing a record about having constructed the logger
				string sFunction = "";
				MethodBase mb = this.GetCallerInfo();
				if ( mb != null ) 
					sFunction = mb.DeclaringType.Namespace + "." + mb.DeclaringType.Name + "." + mb.Name;
				this.WriteLine("\n>> Constructing " + GetType().Name + "(" + sDomain + ") at " + sFunction);
				this.WriteLine(">> Runtime version: " + Environment.Version.ToString());
				this.WriteLine(">> " + DateTime.Now.ToString("F") + ", config file: " + LogManager.ConfigFile + "\n");				
			} 
			catch ( Exception ) 
			{
				// Ohne ermittelten Dateinamen die Voreinstellung (UserTemp, TORDEREL.BEDI.txt)
				if ( this.m_sFile == null )
					this.m_sFile = Path.Combine( Path.GetTempPath(), "TORDEREL.BEDI.txt" );
			}
		}

		//-------------------------------------------------
		public override void LogThis( int iLevel, string sMsg, Exception ex ) 
		{
			// Some info about when, from where and concerning whom exactly
			// will add information about position we are
			string sLine = this.GetFormattedCallerInfo();

			// Information concerning the message to be logged
			string sLogThis = sMsg;
			// An exception adds only its Message after a dash separator, without its stack trace
			// or inner exception.
			if ( ex != null ) 
			{
				if ( sLogThis.Length > 0 ) 
					sLogThis += " - ";

				// Currently just add the message
				sLogThis += "Exception: " + ex.Message;
			}

			// Log the whole contents
			this.WriteLine( "{" + sLine + "} " + sLogThis );
		}
        
		//--------------------------------------------------
		private void WriteLine(string sMsg) 
		{
			// The file is opened, appended to and closed for every line, so it is not held open
			// between messages; I/O errors here reach the caller of Log.
			StreamWriter w = File.AppendText(this.m_sFile);
			w.WriteLine(sMsg);
			w.Close();
		}
	}
}
