namespace VALLEMEX.WebParts.Diagnostics.Configuration
{
	using System;
	
	/// <summary>
	/// An instance of this class should be used to initialize a 
	/// <see cref="VALLEMEX.WebParts.Diagnostics.LogProvider"/> at run-time (instead of using the built-in default settings).
	/// </summary>
	/// <remarks>
	/// 	<para>
	/// Though this class is not responsible for reading a <see href="http://support.microsoft.com/kb/306618"> custom configuration section </see> nor for any 
	/// specific implementation of a log source, it works in conjunction
	/// with the <see cref="SettingsHandler">SettingsHandler</see> abstract class which wraps a custom configuration section and reads it at 
	/// run-time.
	/// </para>
	/// </remarks>
	[Serializable]
	public class LogProviderSettings : ILogProviderSettings
	{
		/// <summary>
		/// One lock object shared by every instance, so settings reloads are serialized across all
		/// of them.
		/// </summary>
		private static readonly object _syncLock = new object();
		private string _applicationName;
		private LogLevel _runningLogLevel;
		private DateTime _timeStamp;
		private int _sleepInterval;
		private int _dequeueThreadShutdownWaitTime;

		/// <summary>
		/// Initializes a new instance of the <see cref="LogProviderSettings"/> class using the values provided.
		/// </summary>
		public LogProviderSettings(SettingsHandler handler)
		{
			_applicationName = handler.ApplicationName;
			// Local time at construction; this does not change when the settings are reloaded
			// later.
			_timeStamp = DateTime.Now;
			_sleepInterval = handler.SleepInterval;			
			_runningLogLevel = handler.RunningLogLevel;
			_dequeueThreadShutdownWaitTime = handler.DequeueThreadShutdownWaitTime;

			// This call writes the built-in defaults over the values just copied from the handler.
			InitSettingsFromRegistry();

			// The handler's values are applied a second time, after the defaults, so the
			// configuration section takes precedence.
			_sleepInterval = handler.SleepInterval;
			_runningLogLevel = handler.RunningLogLevel;
			_dequeueThreadShutdownWaitTime = handler.DequeueThreadShutdownWaitTime;
			
		}

		/// <summary>
		/// Assigns fixed values only: the Debug threshold, a 5000 ms sleep interval and a 1000 ms
		/// shutdown wait.
		/// </summary>
		private void InitSettingsFromRegistry()
		{
			_runningLogLevel =   LogLevelThreshold.Debug;
			_sleepInterval = 5000;
			_dequeueThreadShutdownWaitTime = 1000;
		}

		/// <summary>
		/// The defaults are reset while the lock is held. SettingsChanged is raised after the lock
		/// is released, so subscribers never run inside it.
		/// </summary>
		private void RegSettings_Changed(object sender, EventArgs e)
		{
			lock (LogProviderSettings._syncLock)
			{
				InitSettingsFromRegistry();
			}

			if (SettingsChanged != null)
				SettingsChanged(sender, e);
		}

		#region ILogProviderSettings Implementation

		/// <summary>
		/// Occurs when the log settings have changed.
		/// </summary>
		public event EventHandler SettingsChanged;

		/// <summary>
		/// Gets the name of the application that uses the <see cref="LogProvider">LogProvider</see>.
		/// </summary>
		public string ApplicationName
		{
			get { return _applicationName; }
			// A null or empty value is ignored and the current name is kept.
			set
			{ _applicationName = !string.IsNullOrEmpty(value) ? value : _applicationName; }
		}

		/// <summary>
		/// Gets the <see cref="LogLevel">log level</see> according to which the <see cref="LogProvider">LogProvider</see> logs messages.
		/// </summary>
		public LogLevel RunningLogLevel
		{
			get { return _runningLogLevel; }
		}

		/// <summary>
		/// Gets the date and time of when the settings were initialized.
		/// </summary>
		public DateTime TimeStamp
		{
			get { return _timeStamp; }
		}

		/// <summary>
		/// Gets the sleep interval for the <see cref="LogProvider">LogProvider's</see> 
		/// <see href="http://msdn2.microsoft.com/en-us/library/system.threading.thread.aspx">dequeue thread</see>.
		/// </summary>
		public int SleepInterval
		{
			get
			{
				return _sleepInterval;
			}
		}

		/// <summary>
		/// Gets the amount of time the <see cref="LogProvider">LogProvider's</see> instance allows the 
		/// <see href="http://msdn2.microsoft.com/en-us/library/system.threading.thread.aspx">dequeue thread</see> to gracefully shut down.
		/// </summary>
		/// <value>
		/// An <see cref="System.Int32">Int32</see> that specifies the amount of milliseconds the dequeue thread has to terminate.
		/// </value>
		public int DequeueThreadShutdownWaitTime
		{
			get { return _dequeueThreadShutdownWaitTime; }
		}

		#endregion //ILogProviderSettings Implementation
	}
}
