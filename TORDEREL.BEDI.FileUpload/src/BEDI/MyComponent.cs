/*
 * The folders of the component. RDSUpload.ini and TORDEREL.BEDI.Log.xml are looked for in LogPath,
 * then ConfigPath, then ProgrammPath. All three are the folder that holds
 * TORDEREL.BEDI.FileUpload.dll, so the files are placed beside the component.
 */
using System.IO;

namespace TORDEREL.BEDI
{
	public class MyComponent
	{
		private static MyComponent m_Instance = new MyComponent();
		private string m_sProgrammPath;

		private MyComponent()
		{
			m_sProgrammPath = Path.GetDirectoryName(typeof(MyComponent).Assembly.Location);
		}

		public static MyComponent Instance
		{
			get { return m_Instance; }
		}

		/// <summary>
		/// Ordner der Log-Datei (FileWriter mit LogFilePath @LogPath@)
		/// </summary>
		public string LogPath
		{
			get { return m_sProgrammPath; }
		}

		public string ConfigPath
		{
			get { return m_sProgrammPath; }
		}

		public string ProgrammPath
		{
			get { return m_sProgrammPath; }
		}
	}
}
