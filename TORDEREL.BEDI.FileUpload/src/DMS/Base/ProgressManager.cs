/*
 * A small WinForms progress dialog shared by the component: a title, one text line, a progress
 * control with a fixed number of steps and a cancel button. It is shown without blocking the
 * caller, and every call lets the dialog process its messages, so a click on the cancel button is
 * seen through Cancelled. While no dialog is open, HideDialog and ShowDialog do nothing; ShowDialog
 * shows again only a dialog that HideDialog hid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORDEREL.DMS.Base
{
	/// <summary>
	/// Art der Fortschrittsanzeige
	/// </summary>
	public enum ProgressControlType
	{
		ProgressClock
	}

	/// <summary>
	/// Verwaltet den Fortschrittsdialog
	/// </summary>
	public class ProgressManager
	{
		private static Form        m_Dialog    = null;
		private static Label       m_Label     = null;
		private static ProgressBar m_Progress  = null;
		private static Button      m_Cancel    = null;
		private static bool        m_bCancelled = false;
		private static bool        m_bHidden   = false;

		private ProgressManager()
		{
		}

		/// <summary>
		/// Legt den Dialog an (noch nicht sichtbar); ein offener Dialog wird vorher geschlossen.
		/// </summary>
		public static void CreateProgressDialog( bool bCancelButton )
		{
			CloseProgressDialog();
			m_bCancelled = false;
			m_bHidden = false;
			m_Dialog = new Form();
			m_Dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
			m_Dialog.MaximizeBox = false;
			m_Dialog.MinimizeBox = false;
			m_Dialog.ShowInTaskbar = false;
			m_Dialog.StartPosition = FormStartPosition.CenterScreen;
			m_Dialog.ClientSize = new Size( 360, 110 );
			m_Label = new Label();
			m_Label.Location = new Point( 8, 8 );
			m_Label.Size = new Size( 344, 20 );
			m_Progress = new ProgressBar();
			m_Progress.Location = new Point( 8, 36 );
			m_Progress.Size = new Size( 344, 20 );
			m_Cancel = new Button();
			m_Cancel.Location = new Point( 272, 76 );
			m_Cancel.Size = new Size( 80, 24 );
			m_Cancel.Text = "Abbrechen";
			m_Cancel.Visible = bCancelButton;
			m_Cancel.Click += new EventHandler( Cancel_Click );
			m_Dialog.Controls.Add( m_Label );
			m_Dialog.Controls.Add( m_Progress );
			m_Dialog.Controls.Add( m_Cancel );
		}

		private static void Cancel_Click( object sender, EventArgs e )
		{
			m_bCancelled = true;
		}

		public static string DialogTitle
		{
			set { if ( m_Dialog != null ) m_Dialog.Text = value; }
		}

		public static bool CancelVisible
		{
			set { if ( m_Cancel != null ) m_Cancel.Visible = value; }
		}

		/// <summary>
		/// true, sobald der Benutzer "Abbrechen" gewählt hat
		/// </summary>
		public static bool Cancelled
		{
			get
			{
				Application.DoEvents();
				return m_bCancelled;
			}
		}

		public static void ShowProgressDialog( IWin32Window owner )
		{
			if ( m_Dialog == null ) return;
			m_Dialog.Show( owner );
			Application.DoEvents();
		}

		/// <summary>
		/// Eine Anzeige mit so vielen Schritten, wie das Feld Einträge hat
		/// </summary>
		public static void AddProgress( ProgressData[] steps, ProgressControlType type )
		{
			if ( m_Dialog == null ) return;
			m_Progress.Minimum = 0;
			m_Progress.Maximum = steps.Length;
			m_Progress.Step = 1;
			m_Progress.Value = 0;
			Application.DoEvents();
		}

		public static ProgressData CurrentProgressData
		{
			set
			{
				if ( m_Dialog == null ) return;
				m_Label.Text = value.Text;
				Application.DoEvents();
			}
		}

		public static void PerformStep()
		{
			if ( m_Dialog == null ) return;
			m_Progress.PerformStep();
			Application.DoEvents();
		}

		public static void CloseProgressDialog()
		{
			if ( m_Dialog == null ) return;
			m_Dialog.Close();
			m_Dialog.Dispose();
			m_Dialog = null;
		}

		/// <summary>
		/// Verbirgt den Dialog, z.B. während einer MessageBox
		/// </summary>
		public static void HideDialog()
		{
			if ( m_Dialog == null || !m_Dialog.Visible ) return;
			m_Dialog.Hide();
			m_bHidden = true;
		}

		public static void ShowDialog()
		{
			if ( m_Dialog == null || !m_bHidden ) return;
			m_bHidden = false;
			m_Dialog.Show();
			Application.DoEvents();
		}
	}
}
