/*
 * Reads the diagnostics configuration section: the application name, an alternate configuration
 * path, the dequeue thread shutdown wait, a registry override flag, the running log level and the
 * sleep interval. Each getter reads the raw stored value through the base indexer, keyed by a
 * static ConfigurationProperty descriptor, and converts it with ConvertType.FromObject. The static
 * constructor builds the shared property collection with the key entries. Each instance
 * constructor then creates the four tuning descriptors and appends them to that same collection,
 * which Properties hands to the configuration runtime. The implicit conversion turns a handler, or
 * a new default handler when given null, into LogProviderSettings.
 */
using System.Configuration;

#region VALLEMEX.WebParts.Diagnostics.Configuration


namespace VALLEMEX.WebParts.Diagnostics.Configuration
{
    /// <summary>
    /// <para>A class inherited from <see cref="SectionBase">SectionBase</see></para>
    /// </summary>
    /// <remarks>
    /// This class works in conjunction with the <see cref="LogProviderSettings"/> class
    /// to provide the <see cref="LogProviderSettings"/> with the information it needs to
    /// instantiate itself.    
    /// This handler works with the following configuration file format:
    /// Application Configuration File:
    ///     http://msdn2.microsoft.com/en-us/library/ms228154.aspx
    /// Using Configuration Classes:
    ///     http://msdn2.microsoft.com/en-us/library/ms228083.aspx
    /// </remarks>
    public class SettingsHandler : SectionBase, ILogProviderSettings
    {
        #region Properties

        /// <summary>
        /// The descriptors are static, so every handler instance shares them. The indexer looks
        /// values up by these objects, so a getter works only after the constructor that assigns
        /// its descriptor has run.
        /// </summary>
        private static ConfigurationProperty _applicationName;
        private static ConfigurationProperty _alternateConfigurationPath;
        private static ConfigurationProperty _dequeueThreadShutdownWaitTime;
        private static ConfigurationProperty _runningLogLevel;
        private static ConfigurationProperty _sleepInterval;
        private static ConfigurationProperty _overrideRegistry;
       
        /// <summary>
        /// Only the properties in this collection are read from, or accepted in, the configuration
        /// element, because Properties returns it.
        /// </summary>
        private static ConfigurationPropertyCollection _properties;

        #endregion //Properties

        #region ILogProviderSettings Implementation

        public string ApplicationName
        {
            // Returns the configured value, or the "VALLEMEX" default when the attribute is
            // absent.
            get { return ConvertType.FromObject<string>(base[_applicationName]); }
        }

        public string AlternateConfigurationPath
        {
            get { return ConvertType.FromObject<string>(base[_alternateConfigurationPath]); }
        }
        
        public int DequeueThreadShutdownWaitTime
        {
            get { return ConvertType.FromObject<int>(base[_dequeueThreadShutdownWaitTime]); }
        }
                
        public bool OverrideRegistry
        {
            get { return ConvertType.FromObject<bool>(base[_overrideRegistry]); }
        }
        
        public LogLevel RunningLogLevel
        {
            get { return ConvertType.FromObject<LogLevel>(base[_runningLogLevel]); }
        }
        
        public int SleepInterval
        {
            get { return ConvertType.FromObject<int>(base[_sleepInterval]); }
        }

        #endregion //ILogProviderSettings Implementation

        #region Constructors

        /// <summary>
        /// Runs once, before the type is first used. It registers the application name, the
        /// alternate path and an xmlns entry that matches SectionBase's Xmlns property.
        /// </summary>
        static SettingsHandler()
        {
            // ApplicationName is the key property and falls back to "VALLEMEX" when it is not
            // configured.
            _applicationName = new ConfigurationProperty("ApplicationName", typeof(string), "VALLEMEX", ConfigurationPropertyOptions.IsKey);
            // The default is null, so this property has no value unless the configuration supplies
            // one.
            _alternateConfigurationPath = new ConfigurationProperty("AlternateConfigurationPath", typeof(string), null, ConfigurationPropertyOptions.None);

            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_applicationName);
            _properties.Add(_alternateConfigurationPath);
            _properties.Add(new ConfigurationProperty("xmlns", typeof(string), null, ConfigurationPropertyOptions.None));
        }

        /// <summary>
        /// Every new instance replaces the four static tuning descriptors and appends them to the
        /// shared collection.
        /// </summary>
        public SettingsHandler()
        {
            // This reads the descriptor's default, not the configured value. The default set in
            // the static constructor is null, so this test is true and the built-in defaults below
            // are used.
            if (string.IsNullOrEmpty((string)_alternateConfigurationPath.DefaultValue))
            {
                // Built-in defaults: a 1000 ms shutdown wait, no registry override, the Debug
                // threshold, and a 5000 ms sleep interval.
                _dequeueThreadShutdownWaitTime = new ConfigurationProperty("DequeueThreadShutdownWaitTime", typeof(int), 1000, ConfigurationPropertyOptions.None);
                _overrideRegistry = new ConfigurationProperty("OverrideRegistry", typeof(bool), false, ConfigurationPropertyOptions.None);
                _runningLogLevel = new ConfigurationProperty("RunningLogLevel", typeof(LogLevel), LogLevelThreshold.Debug, ConfigurationPropertyOptions.None);
                _sleepInterval = new ConfigurationProperty("SleepInterval", typeof(int), 5000, ConfigurationPropertyOptions.None);
            }
            else
            {
                // With null defaults, these values come only from the configuration file.
                _dequeueThreadShutdownWaitTime = new ConfigurationProperty("DequeueThreadShutdownWaitTime", typeof(int), null, ConfigurationPropertyOptions.None);
                _overrideRegistry = new ConfigurationProperty("OverrideRegistry", typeof(bool), null, ConfigurationPropertyOptions.None);
                _runningLogLevel = new ConfigurationProperty("RunningLogLevel", typeof(LogLevel), null, ConfigurationPropertyOptions.None);
                _sleepInterval = new ConfigurationProperty("SleepInterval", typeof(int), null, ConfigurationPropertyOptions.None);
            }

            _properties.Add(_dequeueThreadShutdownWaitTime);
            _properties.Add(_overrideRegistry);
            _properties.Add(_runningLogLevel);
            _properties.Add(_sleepInterval);
        }

        #endregion //Constructors

        /// <summary>
        /// Gives the configuration runtime this hand-built collection in place of the
        /// attribute-based one.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Converts the specified instance of a settings handler into an instance of <see cref="VALLEMEX.WebParts.Diagnostics.Configuration.LogProviderSettings">LogProviderSettings</see>.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static implicit operator LogProviderSettings(SettingsHandler handler)
        {
            // A null handler still yields settings: a freshly constructed handler supplies its
            // descriptor defaults to the LogProviderSettings constructor.
            if (handler != null)
                return new LogProviderSettings(handler);
            else
                return new LogProviderSettings(new SettingsHandler());
        }
    }
}
#endregion
