/*
 * Holds the settings for a rolling log file: the source name, file name, folder, the time after
 * which the file rolls, and how many archived files to keep. The constructor defaults the interval
 * to one day and the count to 0, which RollingFileLogWriter treats as keeping every archive. A
 * default-constructed struct would have a zero interval and null names.
 */
using System;

namespace VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.RollingFile
{
	public struct RollingFileConfiguration : IFileConfiguration
	{
		#region Fields
		private string _sourceName;
		private string _fileName;
		private string _folderPath;
		private TimeSpan _fileTimeElapsedRollInterval;
		private uint _logsToKeepOnDisk;
		#endregion //Fields

		#region IFileConfiguration Members
		public string SourceName
		{
			get { return this._sourceName; }
		}
		public string FileName
		{
			get { return this._fileName; }
		}

		public string FolderPath
		{
			get { return this._folderPath; }
		}
		#endregion //IFileConfiguration members

		public TimeSpan FileTimeElapsedRollInterval
		{
			get { return this._fileTimeElapsedRollInterval; }
			set { _fileTimeElapsedRollInterval = value; }
		}
		public uint LogsToKeepOnDisk
		{
			get { return this._logsToKeepOnDisk; }
			set { this._logsToKeepOnDisk = value; }
		}

		public RollingFileConfiguration(string sourceName, string fileName, string folderPath)
		{
			_sourceName = sourceName;
			_fileName = fileName;
			_folderPath = folderPath;
			_fileTimeElapsedRollInterval = new TimeSpan(1, 0, 0, 0, 0);
			_logsToKeepOnDisk = 0;
		}
	}
}
