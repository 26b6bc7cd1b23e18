/*
 * Read-only report dialog for one transfer. InitDialog stores the advisor, client, counts, cancel
 * flag, date and a list of file names, then writes them as text into the rich text box. The Save
 * button proposes a file name built from the stored date and client and writes the box out as
 * plain text.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORDEREL.BEDI
{
	public class FormProtokoll : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// Holds the caller's list itself rather than a copy. InitDialog needs it non-null and
		/// filled with strings, otherwise the Count call or the cast throws.
		/// </summary>
		private System.Collections.ArrayList m_arrDokUebernommen; // member
		private int m_iCountDocument    = 0;
		private int m_iCountDocDone     = 0;
		private System.Windows.Forms.Button button1;
		private bool   m_bUserCancel    = false;
		private string m_sBerater		= null;
		private string m_sMandant		= null;
		private System.DateTime m_NvDate;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormProtokoll()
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
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormProtokoll));
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox1.Location = new System.Drawing.Point(8, 8);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(526, 248);
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.Text = "richTextBox1";
			this.richTextBox1.WordWrap = false;
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.button2.Location = new System.Drawing.Point(8, 264);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(80, 23);
			this.button2.TabIndex = 4;
			this.button2.Text = "Schließen";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.button1.Location = new System.Drawing.Point(94, 264);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(103, 23);
			this.button1.TabIndex = 5;
			this.button1.Text = "&Speichern unter...";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// FormProtokoll
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 294);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.richTextBox1);
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormProtokoll";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Protokoll anzeigen";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void button2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Must run before saving, since SaveMyFile reads the stored date and advisor. A null
		/// Berater selects the header without advisor and client, and Mandant is then not shown.
		/// </summary>
		public void InitDialog ( int iCountDocument, int iCountDocDone, ArrayList arrDokUebernommen, bool bUserCancel, 
			string Berater, string Mandant, DateTime date )
		{
			this.m_sBerater = Berater;
			this.m_sMandant = Mandant;
			this.m_arrDokUebernommen = arrDokUebernommen;
			this.m_iCountDocument = iCountDocument;
			this.m_iCountDocDone = iCountDocDone;
			this.m_bUserCancel	= bUserCancel;
			this.m_NvDate = date;

			this.richTextBox1.Clear();
			if ( this.m_sBerater == null ) 
			{
				this.richTextBox1.AppendText ( 
					string.Format("Übergabe vom {0} Uhr.\n\n", this.m_NvDate.ToString() ) );
			}
			else
			{
				this.richTextBox1.AppendText ( 
					string.Format("Übergabe für Berater: {0} Mandant: {1} vom {2} Uhr.\n\n", this.m_sBerater, this.m_sMandant, 
					this.m_NvDate.ToString() ) );
			}
			this.richTextBox1.AppendText (
				string.Format("Anzahl bereitgestellter Dateien: {0}\n", iCountDocument) );
			this.richTextBox1.AppendText (
				string.Format("Anzahl übernommener Dateien: {0}\n\n", this.m_iCountDocDone ) );
			if ( this.m_bUserCancel ) 
			{
				this.richTextBox1.AppendText ("Der Vorgang wurde vom Benutzer abgebrochen.\n\n" );
			}

			if ( m_arrDokUebernommen.Count > 0 ) 
			{
				this.richTextBox1.AppendText ("Folgende Dateien wurden übernommen:\n" );

				for ( int i = 0; i < m_arrDokUebernommen.Count; i++ ) 
				{
					string doc = (string)this.m_arrDokUebernommen[i];
					this.richTextBox1.AppendText ( doc );
					this.richTextBox1.AppendText ("\n");
				} // for
			} // if
			// Leaves the caret at the start of the report rather than after the last appended
			// line.
			this.richTextBox1.Select(0,0);
		} // InitDialog
		private void SaveMyFile () 
		{
			SaveFileDialog dlg = new SaveFileDialog();
			// Example: if InitDialog was never called, the date is the default of year 1, month 1,
			// day 1, giving 1_01_01.TXT. With a Berater set and Mandant M, the name is
			// M_1_01_01.TXT, because the year is not padded.
			if ( this.m_sBerater == null ) {
				dlg.FileName = string.Format( "{0}_{1:D2}_{2:D2}.TXT", 
					this.m_NvDate.Year, this.m_NvDate.Month, this.m_NvDate.Day );
			}
			else
			{
				dlg.FileName = string.Format( "{0}_{1}_{2:D2}_{3:D2}.TXT", 
					this.m_sMandant, this.m_NvDate.Year, this.m_NvDate.Month, this.m_NvDate.Day );
			}
			dlg.Filter = "Text Files|*.txt";
			// Cancelling the dialog or clearing the name writes nothing, and PlainText drops any
			// formatting.
			if ( dlg.ShowDialog() == DialogResult.OK && dlg.FileName.Length > 0 ) 
			{
				this.richTextBox1.SaveFile ( dlg.FileName, RichTextBoxStreamType.PlainText );
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			SaveMyFile();
		}
	}
}
