/*
 * Static helpers for the upload client: message boxes, access to RDSUpload.ini, and reading,
 * writing and deleting local files. Every message box hides the progress dialog while it is open
 * and shows it again afterwards. Each file helper asserts an unrestricted permission set before
 * its IO and reverts the assert on the normal path. Most IO errors are rethrown as
 * BEDIHttpException built from a message ID and the original message, which logs them when
 * constructed. The ini file is located once and the same IniFile object serves all later reads.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters;
using System.IO;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using TORDEREL.DMS.Exchange.Base.Logging;
using TORDEREL.DMS.Exchange.Base;
using TORDEREL.DMS.Base;

namespace TORDEREL.BEDI
{
  /// <summary>
  /// This class includes various tools for the BEDI component.
  /// </summary>
  public class BEDITools
  {
    /// <summary>
    /// Caption used by the one-argument ShowErrorBox and ShowWarningBox overloads.
    /// </summary>
    static private string HEADER ="Belege übergeben";
    
    /// <summary>
    /// Filled on the first getIniFile call and never reset, so the file chosen then is used for the
    /// rest of the process.
    /// </summary>
    static private IniFile iniFile = null;
     
    public BEDITools()
    {
    }
    /// <summary>
    /// show an error box with the BEDI header and the given text 
    /// with an "ok" button
    /// </summary>
    /// <param name="text">given text</param>
    /// <returns>result of the MessageBox</returns>
    static public DialogResult ShowErrorBox(string text)
    {
      // Hiding the progress dialog keeps it from covering the box; the result is the button the
      // user chose, and OK is the only button offered.
      ProgressManager.HideDialog();
      DialogResult result = MessageBox.Show(text, HEADER, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      ProgressManager.ShowDialog();
      return result;

    }
    /// <summary>
    /// show an error box with the given header and the given text 
    /// with an "ok" button
    /// </summary>
    /// <param name="text">given text</param>
    /// <param name="header">given header</param>
    /// <returns>result of the MessageBox</returns>
    static public DialogResult ShowErrorBox(string text, string header)
    {
      // Same hide and show order as the one-argument overload, with a caller-supplied caption.
      ProgressManager.HideDialog();
      DialogResult result = MessageBox.Show(text, header, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      ProgressManager.ShowDialog();
      return result;
    }
    /// <summary>
    /// show an warniing box with the given header and the given text 
    /// with an "ok" button
    /// </summary>
    /// <param name="text">given text</param>
    /// <param name="header">given header</param>
    /// <returns>result of the MessageBox</returns>
    static public DialogResult ShowWarningBox(string text, string header)
    {
      ProgressManager.HideDialog();
      // Uses the Asterisk icon and only an OK button.
      DialogResult result = MessageBox.Show(text, header, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      ProgressManager.ShowDialog();
      return result;
    }

    /// <summary>
    /// show an warning box with the BEDI header and the given text 
    /// with an "ok" button
    /// </summary>
    /// <param name="text">given text</param>
    /// <returns>result of the MessageBox</returns>
    static public DialogResult ShowWarningBox(string text)
    {
      // Same hide and show order as the other boxes, with the fixed HEADER caption.
      ProgressManager.HideDialog();
      DialogResult result = MessageBox.Show(text, HEADER, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      ProgressManager.ShowDialog();
      return result;
    }

    private static IniFile getIniFile()
    {
      if (iniFile == null)
      {
        try
        {
          // Search order is log path, then config path, then program path. The program path is
          // taken even when no file exists there.
          string iniFileName = Path.Combine(MyComponent.Instance.LogPath,"RDSUpload.ini");
          if (!File.Exists(iniFileName))
            iniFileName = Path.Combine(MyComponent.Instance.ConfigPath, "RDSUpload.ini");
          if (!File.Exists(iniFileName))
            iniFileName = Path.Combine(MyComponent.Instance.ProgrammPath, "RDSUpload.ini");
          iniFile = new IniFile(iniFileName);
        }
        catch
        {
          // If any path lookup throws, an IniFile with an empty name is cached instead.
          iniFile = new IniFile("");
        }
      }
      return iniFile;
    }

    /// <summary>
    /// reads a value from the BEDI section of the ini file
    /// </summary>
    /// <param name="key">the parameter which should be checked</param>
    /// <returns>Value of the parameter</returns>
    static public string getBediIniString(string key)
    {
      // Reads the key from the BEDI section; null and empty both come back as an empty string, so
      // callers never get null.
      string value = getIniFile().GetString("BEDI", key);
      if (value != null && !value.Equals(""))
        return value;
      else
        return "";      
    }


    /// <summary>
    /// Store the string on Harddisk
    /// </summary>
    /// <param name="path">absolute path</param>
    /// <param name="data">filecontent</param>
    static public void SaveToHardDisk(string path, string data)
    {
      // The assert lets the write go ahead even when callers lack file permissions; RevertAssert
      // is reached only if no exception leaves the method.
      PermissionSet permission = new PermissionSet(PermissionState.Unrestricted);
      permission.Assert();
      StreamWriter sw;
      
      try
      {
        // Null and empty paths are raised here so that they, too, end up wrapped as
        // BEDIHttpException with IoWriteFile.
        if(path==null)
        {
          throw new ArgumentNullException();
        }
        if(path.Length==0)
        {
          throw new ArgumentException();
        }
        // CreateText overwrites any existing file and writes UTF-8; WriteLine adds a line break
        // after the data.
        using (sw = File.CreateText(path))
        {
          sw.WriteLine(data);
          sw.Close();
        }
      }
      catch(Exception e)
      {
        throw new BEDIHttpException(MessageIDs.IoWriteFile + ", " + e.Message);
      }
      CodeAccessPermission.RevertAssert();
    }

    /// <summary>
    /// Store the string on Harddisk
    /// </summary>
    /// <param name="path">absolute path</param>
    /// <param name="data">filecontent</param>
    static public void SaveToHardDisk(string path, XmlDocument data)
    {
      PermissionSet permission = new PermissionSet(PermissionState.Unrestricted);
      permission.Assert();
      
      try
      {
        if(path==null)
        {
          throw new ArgumentNullException();
        }
        if(path.Length==0)
        {
          throw new ArgumentException();
        }
        // XmlDocument.Save overwrites the file at path; a null data argument fails here and is
        // wrapped like any other error.
        data.Save(path);
      }
      catch(Exception e)
      {
        throw new BEDIHttpException(MessageIDs.IoWriteFile + ", " + e.Message);
      }
      CodeAccessPermission.RevertAssert();
    }

    /// <summary>
    /// Store a Filestream in an array of bytes to Harddisk
    /// </summary>
    /// <param name="filename">absolute path</param>
    /// <param name="data">ByteArray for Filecontent</param>
    static public void SaveToHardDisk(string filename, byte[] data)
    {
      PermissionSet permission = new PermissionSet(PermissionState.Unrestricted);
      permission.Assert();

      // Unlike the other overloads, null input throws ArgumentNullException directly instead of a
      // BEDIHttpException.
      if(filename==null||data==null)
      {
        throw new ArgumentNullException();
      }
      // An existing writable file leads to a prompt. A read-only file shows an error and returns
      // without writing.
      if(File.Exists(filename) == true)
      {
        if((File.GetAttributes(filename) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
        {
          ProgressManager.HideDialog();
          DialogResult result = MessageBox.Show("Datei " + filename + " existiert bereits.\n\rÜberschreiben?","Warnung", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
          ProgressManager.ShowDialog();
          // The write is skipped only when the box returns Cancel or No.
          if ((result==DialogResult.Cancel)||(result==DialogResult.No))
          {
            return;
          }
        }
        else
        {
          ShowErrorBox("Diese Datei ist schreibgeschützt!\n\r("+filename+")","Datei speichern");
          return;
        }
      }

        FileStream stream=null;
        try
        {
          // FileMode.Create truncates an existing file. A SecurityException is swallowed, so the
          // method returns without writing, while other exceptions propagate unwrapped.
          stream= new FileStream(filename, FileMode.Create, FileAccess.Write);
          stream.Write(data,0,data.Length);
          stream.Close();
        }
        catch(System.Security.SecurityException)
        {
          if(null!=stream)
          {
            stream.Close();
          }
        }
        finally
        {
          // The finally may close a stream already closed above; closing a FileStream twice has no
          // further effect.
          if(null!=stream)
            stream.Close();
        }
      CodeAccessPermission.RevertAssert();
    }

    /// <summary>
    /// delete a file from the harddisk
    /// </summary>
    /// <param name="path">path to the file</param>
    static public  void DeleteFromHardDisk(string path)
    {
      PermissionSet permission = new PermissionSet(PermissionState.Unrestricted);
      permission.Assert();

      try
      {
        // A missing file is not an error. Only IOException is wrapped, and other failures such as
        // denied access propagate unchanged.
        if (File.Exists(path))
        {
          File.Delete(path);
        }
      }
      catch(IOException e)
      {
        throw new BEDIHttpException(MessageIDs.IoDeleteFile + ", " + e.Message);

      }

      CodeAccessPermission.RevertAssert();
    }
    
    /// <summary>
    /// Loads a file from harddisk
    /// </summary>
    /// <param name="sourceName">File to load</param>
    /// <returns>bytes[] array</returns>
    static public byte[] LoadFileFromHardDisk(string sourceName)
    {
      PermissionSet permission = new PermissionSet(PermissionState.Unrestricted);
      permission.Assert();

      byte[] data = null;
      

      try
      {
        // The buffer is sized to the file length at open time, so an empty file gives an empty
        // array.
        using (FileStream filestream= new FileStream(sourceName, FileMode.Open, FileAccess.Read))
        {
          long numBytes = filestream.Length;

          data = new byte[numBytes];
          filestream.Read(data, 0, data.Length);
          filestream.Close();
        }
      }
      catch(Exception e)
      {
        throw new BEDIHttpException(MessageIDs.IoLoadFile + ", " + e.Message);
      }

      CodeAccessPermission.RevertAssert();
     
      return data;
    }

    /// <summary>
    /// Opens the file read-only and hands the open stream to the caller, who must close it; open
    /// errors are wrapped as BEDIHttpException with IoLoadFile.
    /// </summary>
    static public FileStream LoadFileFromHardDiskAsStream(string sourceName)
    {
      PermissionSet permission = new PermissionSet(PermissionState.Unrestricted);
      permission.Assert();

      FileStream filestream = null;

      try
      {
        filestream = new FileStream(sourceName, FileMode.Open, FileAccess.Read);
      }
      catch (Exception e)
      {
        throw new BEDIHttpException(MessageIDs.IoLoadFile + ", " + e.Message);
      }

      CodeAccessPermission.RevertAssert();

      return filestream;
    }

    /// <summary>
    /// Pretty printing method which takes an xml string converts it to an XmlDocument
    /// and saves it.
    /// </summary>
    /// <param name="erg">xml string</param>
    /// <param name="path">path where the xml document will be saved</param>
    static public void SaveStringAsXmlFile(string erg, string path)
    {
      //convert string to xml document
      XmlDocument doc=new XmlDocument();
      // Input that is not well-formed XML throws XmlException before any file is written; unlike
      // the other helpers, errors here are not wrapped and no assert is made.
      doc.LoadXml(erg);
      doc.Save(path);
    }
  }
}
