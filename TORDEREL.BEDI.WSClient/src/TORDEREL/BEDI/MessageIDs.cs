namespace TORDEREL.BEDI
{
	/// <summary>
	/// Meldungstexte des Webservice-Clients
	/// </summary>
	internal class MessageIDs
	{
		private MessageIDs()
		{
		}

		/// <summary>
		/// Das Clientzertifikat konnte nicht von der Chipkarte gelesen werden
		/// </summary>
		public const string IoNoCertificate = "Das Zertifikat konnte nicht von der Chipkarte gelesen werden.";
	}
}
