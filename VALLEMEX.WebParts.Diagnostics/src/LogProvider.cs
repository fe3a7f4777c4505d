/*
 * Queues log messages from callers and writes them on a background thread to the writers
 * registered for each log level. The LogMessage overloads mask the requested level with the
 * running level from the settings queue, split a combined flag into one message per set bit,
 * enqueue under a lock and start the dequeue thread if none is running. The thread wakes every
 * SleepInterval, drains the queue through BatchMessages and exits after
 * DequeueThreadShutdownWaitTime without work, so the next message starts a fresh thread. Shutdown
 * or Dispose stops the thread, flushes what is left and disposes the writers, and failed writes
 * are reported to the Windows event log.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace VALLEMEX.WebParts.Diagnostics
{
    /// <summary>
    /// Manages the log writers created by each application that uses this class library.
    /// </summary>
    public sealed class LogProvider : ILogProvider, IDisposable
    {
        #region members

        private LogDictionary _logTargets;
        private Queue<Message> _logQueue;
        private Thread _dequeueThread;
        private AutoResetEvent _evt;
        private Configuration.SettingsHandler _settingsHandler;
        private Configuration.LogProviderSettingsQueue _settingsQueue;
        /// <summary>
        /// Static, so every instance hands out the same Guid, created once by the static
        /// constructor.
        /// </summary>
        private static readonly Guid _securityToken;

        #endregion members

        #region c'tor, d'tor

        static LogProvider()
        {
            _securityToken = Guid.NewGuid();
        }

        public LogProvider() : this(new LogDictionary())
        {
        }

        /// <summary>
        /// The as cast yields null when the section is absent or of another type.
        /// </summary>
        public LogProvider(LogDictionary logWriterCollection) : this(logWriterCollection, ConfigurationManager.GetSection("DiagnosticsConfiguration") as Configuration.SettingsHandler)
        {
        }

        private bool _shutdown = false;
        private bool _disposed = false;
        private bool _IsDequeueThreadRunning = false;
		private object _queueLock = new object();
		private object _threadStartLock = new object();
        private bool _hasSecurityToken = false;
        private object _securityTokenLock = new object();
        public LogProvider(LogDictionary logWriterCollection, Configuration.SettingsHandler settingsHandler)
        {
            _settingsQueue = new Configuration.LogProviderSettingsQueue();
            _settingsHandler = settingsHandler;
            // Settings are read through _settingsQueue.Peek() on each log call and each thread
            // start.
            _settingsQueue.Enqueue(settingsHandler);

            _logTargets = logWriterCollection;
            _logQueue = new Queue<Message>();

            _evt = new AutoResetEvent(false);

            // Flushes queued messages on process exit or domain unload, even if Dispose is never
            // called.
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(DomainExit);
            AppDomain.CurrentDomain.DomainUnload += new EventHandler(DomainExit);
        }

        private void DomainExit(object sender, EventArgs e)
        {
            BatchMessages();
        }

        /// <summary>
        /// Double-checked lock: only the first caller gets the real token, and later callers get
        /// Guid.Empty. The method returns true after the first call for everyone, and from then on
        /// Dispose throws and only Shutdown with the token disposes.
        /// </summary>
        public bool EnableSecureInitialization(out Guid securityToken)
        {
            securityToken = Guid.Empty;
            if (!_hasSecurityToken)
            {
                lock (_securityTokenLock)
                {
                    if (!_hasSecurityToken)
                    {
                        securityToken = _securityToken;
                        _hasSecurityToken = true;
                    }
                }
            }
            return _hasSecurityToken;
        }
        #endregion c'tor, d'tor

        #region public

        public void AddWriter(LogLevel level, LogWriters.LogWriterBase target)
        {
            _logTargets.Add(level, new LogWriters.LogWriterBase[] { target });
        }

        public void LogMessage(string message)
        {
            // Logs at Debug with a stack trace attached.
            BuildAndEnqueueMessage(LogLevel.Debug, Constants.SourceName, message, true);
        }

        public void LogMessage(LogLevel level, string message)
        {
            BuildAndEnqueueMessage(level, Constants.SourceName, message, false);
        }

        public void LogMessage(LogLevel level, string message, bool includeStack)
        {
            BuildAndEnqueueMessage(level, Constants.SourceName, message, includeStack);
        }

        public void LogMessage(LogLevel level, string source, string message)
        {
            BuildAndEnqueueMessage(level, source, message, false);
        }

        public void LogMessage(LogLevel level, string source, string message, bool includeStackTrace)
        {
            BuildAndEnqueueMessage(level, source, message, includeStackTrace);
        }

        /// <summary>
        /// Enqueues a prebuilt message as is; there is no running-level filtering on this path.
        /// </summary>
        public void LogMessage(Message message)
        {
            lock (this._queueLock)
            {
                this._logQueue.Enqueue(message);
            }

            //Starts the background thread if it is not already running
            if (!this._IsDequeueThreadRunning)
            {
				// The unlocked check above is a cheap fast path, and the recheck below stops two
				// callers from both starting a thread.
				lock (this._threadStartLock)
				{
					if (this._IsDequeueThreadRunning)
					{ 
						//Another thread has started the background thread meanwhile.
						return;
					}

					this._IsDequeueThreadRunning = true;
					this._dequeueThread = new Thread(new ParameterizedThreadStart(DequeueThreadStart));
					this._dequeueThread.Name = "LogDequeueServicer";

					// The thread gets the settings current at start, so later settings changes do
					// not affect a running thread.
					LogProviderThreadParameter parameter = new LogProviderThreadParameter(_settingsQueue.Peek());
					this._dequeueThread.Start(parameter);
				}
			}
        }

        private void BuildAndEnqueueMessage(LogLevel level, string source, string message, bool includeStackTrace)
        {
            // Masks the running level with the requested one: with running Error|Warn (6), a Warn
            // (4) request gives 4, while a Debug (32) request gives 0 and nothing is logged.
            int runningLogLevel = ConvertType.FromObject<int>(_settingsQueue.Peek().RunningLogLevel & level);

            if (runningLogLevel > 0)
            {
                if (includeStackTrace)
                {
                    // Skipping two frames drops this method and the public LogMessage overload
                    // that called it, so the trace starts at the caller's code.
                    StackTrace stackTrace = new StackTrace(2);
                    message = string.Format("{0}\nStack Trace:\n{1}", message, stackTrace.ToString());
                }

                // Emits one message per set bit, so each goes to the writers registered for that
                // single level. For 6: 6 & 5 = 4 and 6 ^ 4 = 2, so Error goes first, clearing
                // gives 4, then Warn follows.
                while (runningLogLevel != 0)
                {
                    // Extract lowest set bit
                    int bit = runningLogLevel ^ (runningLogLevel & (runningLogLevel - 1));
                    LogLevel logLevelBit = ConvertType.FromObject<LogLevel>(bit);

                    Message msg = new Message(logLevelBit, DateTime.Now, source, message);
                    LogMessage(msg);

                    // Clear lowest set bit
                    runningLogLevel &= runningLogLevel - 1;
                }
            }
        }

        #endregion public

        #region private

        private void DequeueThreadStart(object parameter)
        {
            LogProviderThreadParameter logParameter = ConvertType.FromObject<LogProviderThreadParameter>(parameter);
            Configuration.LogProviderSettings activeSettingsObject = logParameter.Settings;

            int sleepCountWithoutWork = 0;
            while (!_shutdown)
            {
                // Returns early when StopDequeueThread sets the event, and otherwise times out
                // after SleepInterval.
                _evt.WaitOne(activeSettingsObject.SleepInterval, false);

                if (_logQueue.Count == 0)
                {
                    sleepCountWithoutWork++;

                    //The loop is exited when no messages has been logged in the last DequeueThreadShutdownWaitTime miliseconds
                    if ((sleepCountWithoutWork * activeSettingsObject.SleepInterval) >= activeSettingsObject.DequeueThreadShutdownWaitTime)
                    { 
                        break;
                    }
                }
                else
                {
                    BatchMessages();
                    sleepCountWithoutWork = 0;
                }
            }

            // Cleared so that the next LogMessage call starts a new thread.
            _IsDequeueThreadRunning = false;
        }

		/// <summary>
		/// Copies the queue under the lock and writes outside it, so callers can keep enqueuing
		/// while slow writers run. Called by the dequeue thread, on domain exit and during
		/// disposal.
		/// </summary>
		private void BatchMessages()
		{
			try
			{
				List<Message> messages = new List<Message>();
				lock (this._queueLock)
				{
					while (_logQueue.Count > 0) messages.Add(_logQueue.Dequeue());
				}
				messages.ForEach((message) => { WriteMessage(message); });
				messages.Clear();
			}
			catch (Exception ex)
			{
				//At least we can add a message to the Aplication eventlog.
				//Having the Aplication log full of relevant information that includes the original message 
				//is better then nothing in the log.
				LogWriters.EventLogWriter evLog = new LogWriters.EventLogWriter();
				// Reports a failure that escapes the per-writer handling as a Fatal event log
				// entry.
				StringBuilder log = new StringBuilder("Dequeue log write failed.");
				log.AppendLine();
				log.AppendLine(ex.ToString());
				evLog.MakeMessage(new Message(LogLevel.Fatal, System.DateTime.Now, "VALLEMEX.WebParts.Diagnostics", log.ToString()));

			}
		}

		private void WriteMessage(Message msg)
		{
			LogWriterList targets;
			// Writers are looked up by the message's single-bit level; when no writers are
			// registered for it, the message is dropped.
			if (_logTargets.TryGetValue(msg.LogLevel, out targets))
			{
				foreach (LogWriters.LogWriterBase target in targets)
				{
					try
					{
						switch (msg.LogLevel)
						{
							// Infrastructure messages go only to writers that opt in;
							// EventLogWriter does.
							case LogLevel.Infrastructure:
								if (target.AllowLogLevelInfrastructure) target.MakeMessage(msg);
								break;
							default:
								target.MakeMessage(msg);
								break;
						}
					}
					catch (Exception ex)
					{
						// A failing writer does not stop the remaining ones. The exception and the
						// original text go to the event log as Fatal under the message's source.
						LogWriters.EventLogWriter evLog = new LogWriters.EventLogWriter();
						StringBuilder log = new StringBuilder("Original log write failed.");

						log.AppendLine();
						log.AppendLine(ex.ToString());

						log.AppendLine();
						log.Append(msg.LogMessage);
						evLog.MakeMessage(new Message(LogLevel.Fatal, System.DateTime.Now, msg.Source,log.ToString()));
					}
				}
			}
		}

        #endregion private

        #region IDisposable Members
        /// <summary>
        /// The flag is set before signalling so that the woken thread sees it and leaves the loop;
        /// Join then blocks until the thread has exited.
        /// </summary>
        private void StopDequeueThread()
        {
            _shutdown = true;
            _evt.Set();

            if (_dequeueThread != null) _dequeueThread.Join();
        }

        #endregion
        #region ILogProvider Members

        public void Shutdown(Guid securityToken)
        {
            // If no token was ever issued, any Guid is accepted. Otherwise only the matching token
            // disposes, and a wrong token is silently ignored.
            if (!_hasSecurityToken || _securityToken.Equals(securityToken))
            {
                DisposeInternal();
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Once secure initialization has happened, only Shutdown with the token can dispose.
            if (!_hasSecurityToken)
            {
                DisposeInternal();
            }
            else
            {
                throw new MethodAccessException("Unable to call Dispose() on a securly initialized object. Please use Shutdown(..) instead.");
            }
        }

        private void DisposeInternal()
        {
            // The _disposed flag makes repeated calls from Shutdown or Dispose no-ops.
            if (!_disposed)
            {
                StopDequeueThread();
                // The thread may stop before it dequeues, so what is left is written here.
                BatchMessages();
                // Walks the levels from highest value to lowest, from Debug down to Fatal, and
                // disposes each level's writers from last to first.
                List<LogLevel> logLevels = AdvancedEnum<LogLevel>.GetValues();
                for (int l = logLevels.Count - 1; l >= 0; l--)
                {
                    LogLevel logLevel = logLevels[l];
                    if (_logTargets.ContainsKey(logLevel))
                    {
                        for (int i = _logTargets[logLevel].Count - 1; i >= 0; i--)
                        {
                            IDisposable target = _logTargets[logLevel][i];
                            if (target != null)
                            {
                                target.Dispose();
                            }
                        }
                    }
                }
                _logTargets.Clear();
            }

            _disposed = true;
        }
        #endregion
    }
}
