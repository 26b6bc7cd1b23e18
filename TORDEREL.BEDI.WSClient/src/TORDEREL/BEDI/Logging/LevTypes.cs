namespace TORDEREL.BEDI.Logging
{
	/// <summary>
	/// Logging-Level (kleiner = wichtiger; ohne Angabe wird mit DefaultTraceLevel 40 geloggt)
	/// </summary>
	public enum LevTypes
	{
		Error = 10,
		Warning = 20,
		Information = 30,
		General = 40,
		Debug = 50
	}
}
