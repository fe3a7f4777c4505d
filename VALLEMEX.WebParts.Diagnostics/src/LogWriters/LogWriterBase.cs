namespace VALLEMEX.WebParts.Diagnostics.LogWriters
{
	using System;

	/// <summary> The base class for log writers. </summary>
	[Serializable]
    public abstract class LogWriterBase : IDisposable
	{
        /// <summary>
        /// When overridden in a derived class, logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        protected abstract void Write(LogLevel level, string message);
        /// <summary>
        /// Releases all resources being used by the log writer.
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Determines whether multiple instances of the log writer class can be instantiated. Defaults to false.
        /// </summary>
        internal virtual bool AllowMultipleInstances
        {
            // By default only one instance of a writer type is allowed.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance allows <see cref="LogLevel.Infrastructure">Infrastructure</see> specific logging.     
        /// </summary>
        internal virtual bool AllowLogLevelInfrastructure
        {
            // By default a writer does not receive Infrastructure messages unless a subclass
            // overrides this.
            get { return false; }
        }

        /// <summary>
        /// Creates a message from the specified log message and writes it.        
        /// </summary>
        /// <param name="message">The message.</param>
        internal virtual void MakeMessage(Message message)
        {
            // This is the default line format: timestamp with four fraction digits, level, thread
            // name (empty if the thread was unnamed), bracketed source, then the message. The file
            // and e-mail writers replace it.
            string fullMessage = string.Format("{0} {1} {2} [{3}] - {4}", message.DateTime.ToString("yyyy-MM-dd HH:mm:ss:ffff"),
                message.LogLevel.ToString(), message.ThreadName, message.Source, message.LogMessage);
            this.Write(message.LogLevel, fullMessage);
        }


    }
}
