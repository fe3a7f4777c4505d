namespace VALLEMEX.WebParts.Diagnostics
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using VALLEMEX.WebParts.Diagnostics;
	using VALLEMEX.WebParts.Diagnostics.LogWriters;

	[Serializable]
	public struct LogLevelThreshold
	{
		/// <summary>
		/// A data member that specifies a <see cref="LogLevel">LogLevel</see> of debugging threshold.
		/// </summary>
		public readonly static LogLevel Debug = GetThreshold(LogLevel.Debug);

		/// <summary>
		/// A data member that specifies a <see cref="LogLevel">LogLevel</see> of information threshold.
		/// </summary>
		public readonly static LogLevel Info = GetThreshold(LogLevel.Info);

        /// <summary>
        /// A data member that specifies a <see cref="LogLevel">LogLevel</see> of inter component threshold.
        /// In particular it's used to catalog logging in general and logging between architectural infrastructures.
        /// </summary>
        public readonly static LogLevel Infrastructure = GetThreshold(LogLevel.Infrastructure);

		/// <summary>
		/// A data member that specifies a <see cref="LogLevel">LogLevel</see> of warning threshold.
		/// </summary>
		public readonly static LogLevel Warn = GetThreshold(LogLevel.Warn);

		/// <summary>
		/// A data member that specifies a <see cref="LogLevel">LogLevel</see> of error threshold.
		/// </summary>
		public readonly static LogLevel Error = GetThreshold(LogLevel.Error);

		/// <summary>
		/// A data member that specifies a <see cref="LogLevel">LogLevel</see> of fatal threshold.
		/// </summary>
		public readonly static LogLevel Fatal = GetThreshold(LogLevel.Fatal);

		/// <summary>
		/// ORs together every enum value less than or equal to atLevel. Example: with values 1, 2
		/// and 4, a threshold at 2 yields 3.
		/// </summary>
		private static LogLevel GetThreshold(LogLevel atLevel)
		{
			List<LogLevel> s_levels = AdvancedEnum<LogLevel>.GetValues();
			// Starts with no level set.
			LogLevel threshold = (LogLevel)0;

			for (int i = s_levels.Count, j = 0; j < i; j++)
			{
				if (s_levels[j] <= atLevel)
					threshold |= s_levels[j];
			}

			return threshold;
		}
	}

	[Serializable]
	public class LogDictionary : Dictionary<LogLevel, LogWriterList>
	{
		private List<LogLevel> _logLevels = AdvancedEnum<LogLevel>.GetValues();

		public LogDictionary() { }
		/// <summary>
		/// A dictionary needs this constructor to be deserialized.
		/// </summary>
		public LogDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

		public LogDictionary(LogLevel level, params LogWriterBase[] targets)
		{
			Add(level, targets);
		}

		public LogDictionary(LogLevel level, LogWriterBase target)
		{
			Add(level, new LogWriterBase[] { target });
		}

		/// <summary>
		/// Adds a range of writers to the specified loggers based on their levels.
		/// </summary>
		/// <param name="level">The levels.</param>
		/// <param name="logWriters">The writers.</param>
		public void Add(LogLevel level, params LogWriterBase[] logWriters)
		{
			// Registers the writers under each single enum value fully contained in the mask. A
			// zero value would always match.
			foreach (LogLevel logLvl in this._logLevels)
			{
				if ((level & logLvl) == logLvl)
					AddLevel(logLvl, logWriters);
			}
		}

		private void AddLevel(LogLevel level, LogWriterBase[] logTargets)
		{
			LogWriterList list;
			bool found = TryGetValue(level, out list);

			// Writers are appended to the existing list; duplicates are not filtered.
			if (found)
			{
				for (int i = logTargets.Length, j = 0; j < i; j++)
				{
					this[level].Add(logTargets[j]);
				}
			}
			else
			{
				list = new LogWriterList(logTargets);
				this.Add(level, list);
			}
		}
	}
}
