/*
 * Carries one LogProviderSettings reference, set once in the constructor and exposed read-only
 * through Settings.
 */
namespace VALLEMEX.WebParts.Diagnostics
{
	using System.Runtime.CompilerServices;
	using System.Security.Permissions;
	using VALLEMEX.WebParts.Diagnostics.Configuration;
	using LogWriters;

	internal class LogProviderThreadParameter
	{
		private VALLEMEX.WebParts.Diagnostics.Configuration.LogProviderSettings _settings;
		public LogProviderThreadParameter(VALLEMEX.WebParts.Diagnostics.Configuration.LogProviderSettings settings)
		{
			this._settings = settings;
		}

		public VALLEMEX.WebParts.Diagnostics.Configuration.LogProviderSettings Settings
		{
			get { return this._settings; }
		}
	}
}
