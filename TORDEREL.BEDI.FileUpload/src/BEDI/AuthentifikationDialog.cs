/*
 * Shows a proxy login dialog and remembers its entries under HKEY_CURRENT_USER\SOFTWARE\BEDI_NV.
 * It fills user name, password, domain and port from the caller's arguments first, then from the
 * stored values, and for domain and port finally from the system proxy address. It writes the
 * entries back when the user confirms. The caller must call InitDialog before showing the form,
 * then read the public text boxes and m_bUserCancel afterwards. The password is stored
 * DPAPI-encrypted for the current Windows user and Base64-encoded, and values that are only plain
 * Base64 are still read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;
using TORDEREL.DMS.Exchange.Base.Logging;

namespace TORDEREL.BEDI
{
  /// <summary>
  /// Zusammenfassung für AuthentifikationDialog.
  /// </summary>
  public class AuthentifikationDialog : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label lblMandant;
    private System.Windows.Forms.Label lblBerater;
    private System.Windows.Forms.Button btnUebernehmen;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button btnAbbrechen;
    public System.Windows.Forms.TextBox txtKennwort;
    public System.Windows.Forms.TextBox txtUser;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    public System.Windows.Forms.TextBox txtDomain;
    public System.Windows.Forms.TextBox txtPort;
    /// <summary>
    /// Set only by the cancel button; closing the dialog any other way leaves it false.
    /// </summary>
    public bool m_bUserCancel = false;
    /// <summary>
    /// When true, the password is never kept: InitDialog clears the stored value and the accept
    /// button skips writing it.
    /// </summary>
    public bool m_useNoProxyRegistryAuth = false;
    /// <summary>
    /// These four strings are value names under the BEDI_NV key; the right-click handlers pass the
    /// same names to DeleteUserSubKeys.
    /// </summary>
    public string REG_USER = "USER";
    public string REG_PASSWORT = "PASSWORT";
    public string REG_DOMAIN = "DOMAIN";
    public string REG_PORT = "PORT";
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public AuthentifikationDialog()
    {
      //
      // Erforderlich für die Windows Form-Designerunterstützung
      //
      InitializeComponent();
    }

    /// <summary>
    /// Die verwendeten Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Vom Windows Form-Designer generierter Code
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AuthentifikationDialog));
      this.lblMandant = new System.Windows.Forms.Label();
      this.lblBerater = new System.Windows.Forms.Label();
      this.btnUebernehmen = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.btnAbbrechen = new System.Windows.Forms.Button();
      this.txtUser = new System.Windows.Forms.TextBox();
      this.txtKennwort = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.txtDomain = new System.Windows.Forms.TextBox();
      this.txtPort = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // lblMandant
      // 
      this.lblMandant.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblMandant.Location = new System.Drawing.Point(152, -46);
      this.lblMandant.Name = "lblMandant";
      this.lblMandant.Size = new System.Drawing.Size(72, 36);
      this.lblMandant.TabIndex = 14;
      this.lblMandant.Text = "Mandant:";
      // 
      // lblBerater
      // 
      this.lblBerater.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblBerater.Location = new System.Drawing.Point(20, -46);
      this.lblBerater.Name = "lblBerater";
      this.lblBerater.Size = new System.Drawing.Size(64, 36);
      this.lblBerater.TabIndex = 13;
      this.lblBerater.Text = "Berater:";
      // 
      // btnUebernehmen
      // 
      this.btnUebernehmen.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
      this.btnUebernehmen.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnUebernehmen.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.btnUebernehmen.Location = new System.Drawing.Point(4, 191);
      this.btnUebernehmen.Name = "btnUebernehmen";
      this.btnUebernehmen.Size = new System.Drawing.Size(92, 24);
      this.btnUebernehmen.TabIndex = 4;
      this.btnUebernehmen.Text = "&Übernehmen";
      this.btnUebernehmen.Click += new System.EventHandler(this.btnUebernehmen_Click);
      // 
      // label1
      // 
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label1.Location = new System.Drawing.Point(8, 100);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 20);
      this.label1.TabIndex = 19;
      this.label1.Text = "Kennwort:";
      // 
      // label2
      // 
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label2.Location = new System.Drawing.Point(4, 72);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(104, 20);
      this.label2.TabIndex = 18;
      this.label2.Text = "Benutzername:";
      // 
      // btnAbbrechen
      // 
      this.btnAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
      this.btnAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnAbbrechen.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.btnAbbrechen.Location = new System.Drawing.Point(100, 191);
      this.btnAbbrechen.Name = "btnAbbrechen";
      this.btnAbbrechen.Size = new System.Drawing.Size(104, 24);
      this.btnAbbrechen.TabIndex = 5;
      this.btnAbbrechen.Text = "&Abbrechen";
      this.btnAbbrechen.Click += new System.EventHandler(this.btnAbbrechen_Click);
      // 
      // txtUser
      // 
      this.txtUser.Location = new System.Drawing.Point(112, 72);
      this.txtUser.MaxLength = 256;
      this.txtUser.Name = "txtUser";
      this.txtUser.Size = new System.Drawing.Size(172, 22);
      this.txtUser.TabIndex = 0;
      this.txtUser.Text = "";
      this.txtUser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtUser_MouseUp);
      // 
      // txtKennwort
      // 
      this.txtKennwort.Location = new System.Drawing.Point(112, 100);
      this.txtKennwort.MaxLength = 256;
      this.txtKennwort.Name = "txtKennwort";
      this.txtKennwort.PasswordChar = '*';
      this.txtKennwort.Size = new System.Drawing.Size(172, 22);
      this.txtKennwort.TabIndex = 1;
      this.txtKennwort.Text = "";
      this.txtKennwort.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtKennwort_MouseUp);
      // 
      // label3
      // 
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label3.Location = new System.Drawing.Point(8, 12);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(384, 52);
      this.label3.TabIndex = 22;
      this.label3.Text = "Der Server erfordert einen Benutzernamen und ein Kennwort.";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(8, 128);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(64, 23);
      this.label4.TabIndex = 23;
      this.label4.Text = "Domain:";
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(8, 156);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(64, 23);
      this.label5.TabIndex = 24;
      this.label5.Text = "Port:";
      // 
      // txtDomain
      // 
      this.txtDomain.Location = new System.Drawing.Point(112, 128);
      this.txtDomain.MaxLength = 256;
      this.txtDomain.Name = "txtDomain";
      this.txtDomain.Size = new System.Drawing.Size(172, 22);
      this.txtDomain.TabIndex = 2;
      this.txtDomain.Text = "";
      this.txtDomain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtDomain_MouseUp);
      // 
      // txtPort
      // 
      this.txtPort.Location = new System.Drawing.Point(112, 156);
      this.txtPort.MaxLength = 256;
      this.txtPort.Name = "txtPort";
      this.txtPort.Size = new System.Drawing.Size(52, 22);
      this.txtPort.TabIndex = 3;
      this.txtPort.Text = "";
      this.txtPort.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPort_MouseUp);
      // 
      // AuthentifikationDialog
      // 
      this.AcceptButton = this.btnUebernehmen;
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
      this.CancelButton = this.btnAbbrechen;
      this.ClientSize = new System.Drawing.Size(426, 220);
      this.Controls.Add(this.txtPort);
      this.Controls.Add(this.txtDomain);
      this.Controls.Add(this.txtKennwort);
      this.Controls.Add(this.txtUser);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.btnAbbrechen);
      this.Controls.Add(this.lblMandant);
      this.Controls.Add(this.lblBerater);
      this.Controls.Add(this.btnUebernehmen);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AuthentifikationDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Verbindung mit einem  Proxy herstellen";
      this.ResumeLayout(false);

    }
    #endregion

    private void btnAbbrechen_Click(object sender, System.EventArgs e)
    {
      // Set before Close so the caller can tell a cancel from an accept; the button's DialogResult
      // is also Cancel.
      m_bUserCancel = true;
      this.Close();
    }

    private void btnUebernehmen_Click(object sender, System.EventArgs e)
    {
      // User, domain and port are always written, even when empty. The password is written only
      // when one was typed and storing is allowed, so an empty field keeps the previously stored
      // password.
      WriteUserSubkey(REG_USER, txtUser.Text);
      if(txtKennwort.Text.Length > 0 && !m_useNoProxyRegistryAuth )
      {
        WriteUserSubkey(REG_PASSWORT, ProtectPassword(txtKennwort.Text));
      }
      WriteUserSubkey(REG_DOMAIN, txtDomain.Text);
      WriteUserSubkey(REG_PORT, txtPort.Text);
      this.Close();
    }

    /// <summary>
    /// Non-empty arguments win, then stored values, then for domain and port the default proxy
    /// address. The result is true when registry auth is off or when any of the four values is
    /// still empty after the stored values are read, so before the proxy fallback. It is false only
    /// when all four were found.
    /// </summary>
    public bool InitDialog(bool useNoProxyRegistryAuth, String user, String kennwort, String domain, String port)
    {
      bool zeigeDialog = false;
      this.m_useNoProxyRegistryAuth = useNoProxyRegistryAuth;
      
      if(useNoProxyRegistryAuth)
      {
        // Clears a password stored earlier, so it cannot be reused once storing is switched off.
        WriteUserSubkey(REG_PASSWORT, "");
      }
      else
      {
        if(kennwort.Length == 0)
        {
          // The stored password is read only when the caller passed none, and UnprotectPassword
          // turns it back into plain text.
          kennwort = ReadUserSubKey(REG_PASSWORT);
          kennwort = UnprotectPassword(kennwort);
        }
      }
      if(user.Length == 0)
      {
        user = ReadUserSubKey(REG_USER);
      }
      if(domain.Length == 0)
      {
        domain = ReadUserSubKey(REG_DOMAIN);
      }
      if(port.Length == 0)
      {
        port = ReadUserSubKey(REG_PORT);
      }
      if( (useNoProxyRegistryAuth || kennwort.Length == 0 || user.Length == 0 || domain.Length == 0 || port.Length == 0) )
      {
        zeigeDialog = true;
      }
      
      try
      {
        // Any exception here, such as a null proxy address or a proxy that is not a WebProxy, is
        // swallowed and leaves domain and port as they were.
        System.Net.WebProxy wp = (System.Net.WebProxy)System.Net.GlobalProxySelection.Select;
        string strConfigDomain = wp.Address.ToString();
        int iIndex = strConfigDomain.LastIndexOf(":");
        if (iIndex > strConfigDomain.IndexOf("//") + 1)
        {
          int iEndIndex = strConfigDomain.Length;
          if (strConfigDomain.EndsWith("/"))
            iEndIndex--;
          int iStartIndex = strConfigDomain.IndexOf("//")+1;
          if (iStartIndex >= 0)
            iStartIndex++;
          if (domain.Length == 0)
            domain = strConfigDomain.Substring(iStartIndex, (iIndex- iStartIndex));
          if (port.Length == 0)
            port = strConfigDomain.Substring(iIndex+1, (iEndIndex - iIndex - 1));
        }
        else
        {
          // Without a colon after the "//" (no explicit port), the whole address text becomes the
          // domain and the port is left unchanged.
          if (domain.Length == 0)
            domain = strConfigDomain;
        }
      }
      catch (Exception )
      {
      }

      txtUser.Text = user;
      txtKennwort.Text = kennwort;
      txtDomain.Text = domain;
      txtPort.Text = port;
      // Focus goes to the user name when it is empty, otherwise to the password.
      if (txtUser.Text.Length == 0)
        txtUser.Focus();
      else
        txtKennwort.Focus();
      
      return zeigeDialog;
    }

    public string ConvertFromBase64(string strValue)
    {
      // Decodes Base64 and reads the bytes as ASCII; UnprotectPassword uses this for stored values
      // that DPAPI cannot decrypt.
      byte [] Bytes = Convert.FromBase64String(strValue);
      System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();

      return(enc.GetString(Bytes));
    }
    public string ConvertToBase64(string strValue)
    {
      // ASCII encoding turns every non-ASCII character into '?' before the Base64 step.
      System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
      byte [] Bytes = enc.GetBytes(strValue);

      return(Convert.ToBase64String(Bytes));
    }

    /// <summary>
    /// encrypts the password for the current Windows user (DPAPI)
    /// </summary>
    private static string ProtectPassword(string strValue)
    {
      byte[] plain = Encoding.UTF8.GetBytes(strValue);
      // CurrentUser scope means only the same Windows user can decrypt the value. No extra entropy
      // is passed, so Unprotect passes null as well.
      byte[] protectedBytes = ProtectedData.Protect(plain, null, DataProtectionScope.CurrentUser);
      return Convert.ToBase64String(protectedBytes);
    }

    /// <summary>
    /// decrypts a stored password; entries written in the older Base64 form are still read
    /// </summary>
    private string UnprotectPassword(string strValue)
    {
      if (strValue.Length == 0)
        return "";
      // A stored value that is not valid Base64 throws FormatException here, outside the try, to
      // the caller.
      byte[] stored = Convert.FromBase64String(strValue);
      try
      {
        byte[] plain = ProtectedData.Unprotect(stored, null, DataProtectionScope.CurrentUser);
        return Encoding.UTF8.GetString(plain);
      }
      catch (CryptographicException)
      {
        // Data that DPAPI rejects is read as plain Base64 of ASCII bytes, so entries in that form
        // still load.
        return ConvertFromBase64(strValue);
      }
    }

    /// <summary>
    /// write a key-value pair in the registry
    /// </summary>
    private void WriteUserSubkey(String Key, String KeyValue)
    {
      try
      {
        // Registry Key: HKEY_CURRENT_USER
        RegistryKey reg_CU = Registry.CurrentUser.CreateSubKey("SOFTWARE\\BEDI_NV");
        // CreateSubKey opens the key or creates it, so the first write needs no setup.
        reg_CU.SetValue(Key, KeyValue);
        reg_CU.Close();
      }
      catch(Exception ex)
      {
        // Failures are only logged at Debug level; the password value is masked as "***", and all
        // other values appear as written.
        FileUploadStarter.getLogger().Log(LevTypes.Debug, "WriteUserSubkey-> Key: " + Key + ", KeyValue: " + (Key == REG_PASSWORT ? "***" : KeyValue) + ", Exception: " + ex);
      }
    }

    /// <summary>
    /// Read Key and Keyvalue from Registry
    /// </summary>
    private string ReadUserSubKey(String Key)
    {
      string sReturn = "";
      try
      {
        // Registry Key: HKEY_CURRENT_USER
        RegistryKey reg_CU = Registry.CurrentUser.OpenSubKey("SOFTWARE\\BEDI_NV");
        if(null == reg_CU)
        {
          sReturn = "";
        }
        else
        {
          // A missing value gives null, and a non-string value throws InvalidCastException, which
          // is logged. Both end as an empty string, as does a missing key.
          sReturn = (string) reg_CU.GetValue(Key);
          reg_CU.Close();
        }
        if(null == sReturn)
        {
          sReturn = "";
        }
      }
      catch(Exception ex)
      {
        FileUploadStarter.getLogger().Log(LevTypes.Debug, "ReadUserSubKey-> Key: " + Key + ", Exception: " + ex);
      }
      return sReturn;
    }

    /// <summary>
    /// delete a key from the registry
    /// </summary>
    static public void DeleteUserSubKeys(String key)
    {
      try
      {
        // Deletes the value with the given name below BEDI_NV only if the key can be opened;
        // errors are printed to the console and not rethrown.
        RegistryKey reg_CU = Registry.CurrentUser.OpenSubKey("SOFTWARE\\BEDI_NV", true);
        if ( reg_CU != null )
        {
          reg_CU.DeleteValue(key, false);
        }
      }
      catch(Exception ex)
      {
        Console.WriteLine(ex);
      }
    }

    /// <summary>
    /// Removes everything stored under BEDI_NV for the current user.
    /// </summary>
    static public void DeleteUserSubKeys()
    {
      try
      {
        RegistryKey reg_CU = Registry.CurrentUser.OpenSubKey("SOFTWARE\\BEDI_NV\\");
        if ( reg_CU != null )
        {
          Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\BEDI_NV\\");
        }
      }
      catch(Exception ex)
      {
        Console.WriteLine(ex);
      }
    }

    private void txtUser_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Only a right click deletes the stored entry for this field; the text in the box stays
      // unchanged.
      if(e.Button == MouseButtons.Right)
      {
        DeleteUserSubKeys(REG_USER);
      }
    }

    private void txtKennwort_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if(e.Button == MouseButtons.Right)
      {
        DeleteUserSubKeys(REG_PASSWORT);
      }
    }

    private void txtDomain_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if(e.Button == MouseButtons.Right)
      {
        DeleteUserSubKeys(REG_DOMAIN);
      }
    }

    private void txtPort_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if(e.Button == MouseButtons.Right)
      {
        DeleteUserSubKeys(REG_PORT);
      }
    }
  }
}
