/*
 * Reads INI values through the Windows GetPrivateProfileString and GetPrivateProfileInt functions.
 * The static methods take the file name on each call; an instance keeps one file name and forwards
 * to them.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
namespace TORDEREL.DMS.Base
{
	public class IniFile 
	{
		#region Implementation

		private string _filename;

		[DllImport("kernel32.dll") ]
		private static extern int GetPrivateProfileString(string lpApplicationName,
			string lpKeyName,
			string lpDefault,
			StringBuilder lpReturnedString,
			int nSize,
			string lpFileName);

		[DllImport("kernel32.dll") ]
		private static extern int GetPrivateProfileInt (string lpApplicationName,
			string lpKeyName ,
			int nDefault ,
			string lpFileName) ;

		// Static Accessors
		public static string GetIniString(string iniFilename, string section, string entry, string defaultValue)
		{
            // A missing file gives null, not the default value.
            if (!File.Exists(iniFilename))
                return null;
			StringBuilder sb = new StringBuilder();
			// The buffer holds 255 characters, and the API always keeps room for the terminator,
			// so longer values are cut to 254 characters.
			sb.Capacity = 255;

			// The API returns the number of characters copied, so an empty value gives null. With
			// the empty default, a missing entry also copies nothing and gives null.
			if (GetPrivateProfileString(section, entry, defaultValue, 
				sb, sb.Capacity, iniFilename) != 0)
			{
				return sb.ToString();
			}
			else
			{
				return null;
			}
		}

		public static string GetIniString(string iniFilename, string section, string entry)
		{
			return GetIniString(iniFilename, section, entry, string.Empty);
		}

		public static int GetIniInt(string iniFilename, string section,
			string entry, int defaultValue)
		{
			// Does not check whether the file exists; a missing file or entry gives defaultValue.
			return GetPrivateProfileInt(section, entry, 
				defaultValue, iniFilename);
		}

		public static int GetIniInt(string iniFilename, string section,string entry)
		{
			return GetIniInt(iniFilename, section,entry, 0);
		}

		#endregion

		#region Constructor

		public IniFile(string filename)
		{
			_filename = filename;
		}

		/// <summary>
		/// Only when exceptionIfNotFound is true is a missing file reported at construction;
		/// otherwise string reads later return null.
		/// </summary>
		public IniFile(string filename, bool exceptionIfNotFound)
		{
			if (exceptionIfNotFound)
			{
				if (!File.Exists( filename))
				{
					throw new FileNotFoundException(string.Format(
						"INI-Datei {0} nicht gefunden !", filename));
				}
			}
			_filename = filename;
		}

		#endregion

		#region Methods

		public bool FileExists()
		{
			return File.Exists(_filename);
		}

		public string GetString(string section, string entry, string defaultValue)
		{
			return GetIniString(_filename, section, entry, defaultValue);
		}

		public string GetString(string section, string entry)
		{
			return GetString(section, entry, string.Empty);
		}

		public int GetInt(string section, string entry, int defaultValue)
		{
			return GetIniInt(_filename, section, entry, defaultValue);
		}

		public int GetInt(string section, string entry)
		{
			return GetInt(section, entry, 0);
		}
		#endregion
	}

}
