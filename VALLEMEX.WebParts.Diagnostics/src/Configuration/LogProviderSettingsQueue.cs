/*
 * A first-in, first-out Queue of LogProviderSettings instances, with only a parameterless
 * constructor declared.
 */
namespace VALLEMEX.WebParts.Diagnostics.Configuration
{
    using System.Collections.Generic;

    public partial class LogProviderSettingsQueue : Queue<LogProviderSettings>
    {
        public LogProviderSettingsQueue()
            : base() { }
    }
}
