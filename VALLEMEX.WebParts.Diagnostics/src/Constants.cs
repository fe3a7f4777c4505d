namespace VALLEMEX.WebParts.Diagnostics
{
	/// <summary>
	/// SourceName tags this library's entries in the Application event log.
	/// </summary>
	public static class Constants
	{
		// Note: LogLevel = {Fatal , Error, Warn, Infrastructure, Info, Debug}
		public const string SourceName = @"VALLEMEX";
		public const string LogNameApplication = "Application"; // Required to name it exacly like this for most logging providers to work.
	}
}
