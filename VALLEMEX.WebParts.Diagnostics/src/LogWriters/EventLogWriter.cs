using System;
using System.Diagnostics;
using System.Threading;

namespace VALLEMEX.WebParts.Diagnostics.LogWriters
{
    /// <summary>
    /// Provides an interface to the EventLog in the Aplication log on the machine
    /// </summary>
    [Serializable]
    public class EventLogWriter : LogWriterBase
    {
        /// <summary>
        /// Static, so all EventLogWriter instances in the AppDomain share one lock and their writes
        /// never interleave.
        /// </summary>
        private static readonly object _writeLock;

		static EventLogWriter()
		{
			_writeLock = new object();
		}

		/// <summary>
		/// Returning true lets Infrastructure messages through the filter in
		/// LogProvider.WriteMessage.
		/// </summary>
		internal override bool AllowLogLevelInfrastructure
		{
			get { return true; }
		}

		internal void InternalWrite(LogLevel level, string message)
		{
			this.Write(level, message);
		}

		/// <summary>
		/// Writes the message to the EventLog in the Aplication log on the machine
		/// </summary>
		/// <param name="level">LogLevel</param>
		/// <param name="message">Message to be written</param>
		protected override void Write(LogLevel level, string message)
        {
			// Registering the source needs rights the process may lack. Any exception reaches the
			// caller, which LogProvider catches.
			if (!EventLog.SourceExists(Constants.SourceName))
			{
				EventLog.CreateEventSource(Constants.SourceName, Constants.LogNameApplication);

				/* Added this wait to ensure stability with regards to the error message 
				 * "System.ArgumentException: The source was not found, but some or all event logs could not be searched. 
				 *  Inaccessible logs: Security."
				 * Ref: http://msdn.microsoft.com/en-us/library/39k96w94(v=vs.80).aspx
				 *		http://social.msdn.microsoft.com/Forums/en-US/winforms/thread/3c31897d-7afd-4b0d-9e06-142250871fd1
				 */
				AutoResetEvent autoResetEvent = new AutoResetEvent(false);
				autoResetEvent.WaitOne(300);
			}

			EventLog Log = new EventLog();
            Log.Source = Constants.SourceName;

            // Levels outside the switch, such as combined flags, are written as Information.
            EventLogEntryType logEntryType = EventLogEntryType.Information;

            switch (level)
            {
                case LogLevel.Debug:
                    logEntryType = EventLogEntryType.Information;
                    break;
                case LogLevel.Info:
                    logEntryType = EventLogEntryType.Information;
                    break;
                case LogLevel.Infrastructure:
                    logEntryType = EventLogEntryType.Information;
                    break;
                case LogLevel.Warn:
                    logEntryType = EventLogEntryType.Warning;
                    break;
                case LogLevel.Error:
                    logEntryType = EventLogEntryType.Error;
                    break;
                case LogLevel.Fatal:
                    logEntryType = EventLogEntryType.Error;
                    break;
                default:
                    break;
            }

			lock (_writeLock)
			{
				Log.WriteEntry(message, logEntryType);
			}
		}

		/// <summary>
		/// A new EventLog is created for each write, so no state is held here between writes.
		/// </summary>
		public override void Dispose()
		{
		}
    }
}
