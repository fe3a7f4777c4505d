// Stand-in for the Silverlight Media Framework's logging (Microsoft.SilverlightMediaFramework.Logging
// and the monitoring plug-in's logs): a log given to LoggingService.Current.Log is raised as LogReceived.
using System;

namespace Microsoft.SilverlightMediaFramework.Logging
{
    public class Log
    {
        public string Type { get; set; }
    }

    public class LogReceivedEventArgs : EventArgs
    {
        public LogReceivedEventArgs(Log log) { Log = log; }
        public Log Log { get; private set; }
    }

    public class LoggingService
    {
        public static LoggingService Current { get; } = new LoggingService();

        public event EventHandler<LogReceivedEventArgs> LogReceived;

        /// <summary>Raises LogReceived (the player's plug-ins log through here; so do the host and tests).</summary>
        public void Log(Log log)
        {
            var handler = LogReceived;
            if (handler != null)
                handler(this, new LogReceivedEventArgs(log));
        }
    }
}

namespace Microsoft.SilverlightMediaFramework.Plugins.Monitoring.Logs
{
    using Microsoft.SilverlightMediaFramework.Logging;

    public class VideoQualitySnapshotLog : Log
    {
        public long? PerceivedBandwidth { get; set; }
    }
}
