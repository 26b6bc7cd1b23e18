/*
 * Texts of the component's error messages. They become the messages of the exceptions thrown by
 * BEDITools, Certifications and FileUploadStarter, and FileUploadStarter shows them to the user in
 * a message box, so they are plain German sentences.
 */
namespace TORDEREL.BEDI
{
	internal class MessageIDs
	{
		public const string IoNoCertificate     = "Es konnte kein Zertifikat von der Chipkarte gelesen werden.";
		public const string IoWriteFile         = "Die Datei konnte nicht geschrieben werden";
		public const string IoDeleteFile        = "Die Datei konnte nicht gelöscht werden";
		public const string IoLoadFile          = "Die Datei konnte nicht geladen werden";
		public const string IoRequestNotReached = "Die Anfrage hat den BEDI-Server nicht erreicht; die erhaltene Antwort steht in Error.html.";
	}
}
