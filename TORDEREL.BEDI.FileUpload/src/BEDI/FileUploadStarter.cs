/*
 * Uploads one zip file to the remote filing service and interprets the service's
 * semicolon-separated reply. DoRDSZipFileToBEDI checks that the file exists and sends it through
 * the shared HttpTransfer instance. It then either reads the document counts or shows the
 * service's error text. Every failure logs, closes any progress dialog, shows a message box and
 * returns -1; success returns 0.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections;
using TORDEREL.DMS.Exchange.Base.Logging;
using TORDEREL.DMS.Base;
namespace TORDEREL.BEDI 
{
	public class FileUploadStarter
	{
		public FileUploadStarter() 
		{
		}

		public static ILogger getLogger() 
		{
			if ( logger == null ) logger = TORDEREL.DMS.Exchange.Base.Logging.LogManager.GetLogger();			
			return logger;
		}

		/// <summary>
		/// Positions in the split reply: field 0 holds the BEDI marker, field 1 the error number,
		/// fields 2 and 3 the document counts, and fields 5 onward the info texts; field 4 is not
		/// read.
		/// </summary>
		private int RESPONSE_INDEX_ERRORNR	= 1;
		private int RESPONSE_INDEX_ANZDOK		= 2; 
		private int RESPONSE_INDEX_ANZVERARBDOK	= 3; 
		private int RESPONSE_INDEX_RZINFO		= 5;

		/// <summary>
		/// Passed to the transfer call and checked by every progress helper; while it is false, no
		/// dialog is opened, stepped or closed.
		/// </summary>
		private bool m_bProgressbar = false;
		private bool bUserCancel = false;
		private ArrayList arrDoknotfound = new ArrayList();
		private ArrayList arrDokNames = new ArrayList();
		private static ILogger logger = null;
	
		public int DoRDSZipFileToBEDI(string sBerater, string sMandant, String zipFile, int index, int anzahl, 
			string kategorieAblage, string ordnerAblage, string registerAblage) 
		{
			try 
			{
				bool success = System.IO.File.Exists (zipFile);
				if (!success)
				{
					getLogger().Log (LevTypes.Error, string.Format("Die Datei {0} wurde nicht gefunden.", zipFile));

					BEDITools.ShowErrorBox("Die Datei: " + zipFile + " ist nicht vorhanden!");
					return -1;
				}
				String sResponse = HttpTransfer.getInstance().SendFileToBEDI("HSWAWI", 
					System.Guid.NewGuid().ToString(), zipFile, sBerater, 
					sMandant, "14", 
					kategorieAblage, 
					ordnerAblage, 
					registerAblage, 
					null, this.m_bProgressbar, index, anzahl);

				getLogger().Log (LevTypes.Information, string.Format("== RESPONSE ==" ));
				getLogger().Log (LevTypes.Information, sResponse);

				// A reply that does not start with BEDI, such as an HTML error page, is saved as
				// Error.html beside the zip file. The exception that follows is turned into -1 by
				// the catch below.
				success = sResponse.StartsWith ("BEDI");
				if (!success) 
				{
					string sErrorFile = Path.GetDirectoryName (zipFile) + "\\Error.html";
					BEDITools.SaveToHardDisk (sErrorFile, sResponse);
					throw new BEDIHttpException (MessageIDs.IoRequestNotReached) ;
				}

				// Example: BEDI;0;3;3;x;Saved<br>ok splits into six fields, giving error number 0,
				// 3 documents, 3 processed and one info text, Saved, newline, ok. A reply that is
				// too short or has a non-numeric count throws here and ends in the catch.
				String[] strResponseFields = sResponse.Split(';');
				int iErrorNr = 0;
				int iAnzDok =  0;
				int iAnzVerarbDok =  0;

				iErrorNr	= int.Parse (strResponseFields [this.RESPONSE_INDEX_ERRORNR]) ;
				this.StopProgressBar();

				if (iErrorNr == 0) 
				{
					iAnzDok =  int.Parse (strResponseFields [this.RESPONSE_INDEX_ANZDOK ]) ;
					iAnzVerarbDok =  int.Parse (strResponseFields [this.RESPONSE_INDEX_ANZVERARBDOK ]) ;

					ArrayList arrRzInfo = new ArrayList();
					for ( int i = this.RESPONSE_INDEX_RZINFO; i < strResponseFields.Length; i++ ) 
					{
						arrRzInfo.Add ( this.TransferResponse ( strResponseFields [i] ) );
					}
				}
				else
				{
					// For a non-zero error number the message is expected in field 5; if the reply
					// is shorter, the index throws and the catch shows that exception instead.
					BEDITools.ShowErrorBox( strResponseFields [RESPONSE_INDEX_RZINFO ] );
					getLogger().Log (LevTypes.Error, "Bedi-Fehlermeldung: " + strResponseFields [RESPONSE_INDEX_RZINFO ]);
					return -1;
				}
			}
			catch (Exception e)
			{
				getLogger().Log (LevTypes.Error, " DoNachVerschlagwortung() ", e);
				this.StopProgressBar();
				BEDITools.ShowErrorBox (e.Message);
				return -1;
			}
			return 0;
		}
		private string TransferResponse (string value) 
		{
			return value.Replace("<br>", "\n");
		}

		private void StartProgressBar( int iSteps, string titel, string text ) 
		{
			if ( !this.m_bProgressbar ) return;
			
			ProgressManager.CreateProgressDialog( true );
			ProgressManager.DialogTitle = titel;
			ProgressManager.CancelVisible = true;					
			ProgressManager.ShowProgressDialog( null );
			ProgressManager.AddProgress( new TORDEREL.DMS.Base.ProgressData[iSteps], TORDEREL.DMS.Base.ProgressControlType.ProgressClock );
			ProgressManager.CurrentProgressData = new TORDEREL.DMS.Base.ProgressData( text );
		}
		private void StopProgressBar()
		{
			if ( !this.m_bProgressbar ) return;
			ProgressManager.CloseProgressDialog();
		}		

		/// <summary>
		/// Each call advances one step and waits 500 ms. Once a cancel is seen, the flag stays set,
		/// so every later call returns true.
		/// </summary>
		private bool DoProgressStepBreak() 
		{
			if ( !this.m_bProgressbar ) return false;
			
			ProgressManager.PerformStep();
			System.Threading.Thread.Sleep( 500 );

			if (ProgressManager.Cancelled) 
			{
				this.bUserCancel = true;
			}
			return this.bUserCancel;
		}

	}

}
