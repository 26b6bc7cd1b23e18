namespace TORDEREL.BEDI.Logging
{
	/// <summary>
	/// Liefert den Logger des Webservice-Clients (FileWriter, Datei BediWS.log im Temp-Verzeichnis)
	/// </summary>
	internal class LogFile
	{
		private static ILogger theLogger = new FileWriter();

		private LogFile()
		{
		}

		/// <summary>
		/// Logger holen
		/// </summary>
		public static ILogger getLogger()
		{
			return theLogger;
		}
	}
}
