using System.Collections.Generic;

namespace VALLEMEX.WebParts.Diagnostics.Configuration
{
    public partial class LogProviderSettingsQueue : Queue<LogProviderSettings>
    {
        #region extentions
        /// <summary>
        /// Hides Queue.Peek, so an empty queue returns fresh default settings instead of throwing
        /// InvalidOperationException.
        /// </summary>
        public new LogProviderSettings Peek()
        {
            if (base.Count == 0)
            { 
                //This is in case no config section has been read in, thus creates a default.
                return new LogProviderSettings(new SettingsHandler());
            }
            else
            {
                return base.Peek();
            }
        }
        #endregion extentions
    }
}
