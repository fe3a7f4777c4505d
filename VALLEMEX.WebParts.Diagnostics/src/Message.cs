/*
 * An immutable log entry holding the level, timestamp, source, text, and the name of the thread
 * that created it. The file and email writers turn it into a line of text.
 */
namespace VALLEMEX.WebParts.Diagnostics
{
	using System;
	using System.Diagnostics;
	using System.Threading;

	[Serializable]
	public struct Message
	{
		private LogLevel _logLevel;
		private DateTime _dateTime;
		private string _logMessage;
		private string _source;
		private string _threadName;
        

		/// <summary>
		/// DebuggerDisplay only changes how the debugger shows the value; it has no effect at run
		/// time.
		/// </summary>
		[DebuggerDisplay("{_logLevel}")]
		internal LogLevel LogLevel
		{
            get { return _logLevel; }
		}

        [DebuggerDisplay("{_logMessage}")]
		internal string LogMessage
		{
            get { return _logMessage; }
		}

        [DebuggerDisplay("{_dateTime}")]
		internal DateTime DateTime
		{
            get { return _dateTime; }
		}

        [DebuggerDisplay("{_source}")]
        internal string Source
        {
            get { return _source; }
        }
        
		internal string ThreadName
		{
            get { return _threadName; }
		}

        public Message(LogLevel level, DateTime dateTime, string source, string message)
        {
            this._logLevel = level;
            this._dateTime = dateTime;
            this._source = source;
            this._logMessage = message;
            // Captured when the message is built, so it names the logging caller's thread, not the
            // thread that later writes the message. It is null for unnamed threads.
            this._threadName = Thread.CurrentThread.Name;
        }
	}
}
