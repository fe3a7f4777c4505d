/*
 * Extends the file writer so that the log file rolls over. The current file is renamed with a
 * "zzz" prefix and a timestamp, then a new one is opened. A roll happens before a write when the
 * file's last write time plus the interval has passed, and after a write when the estimated size
 * reaches 1 MB. When a nonzero keep count is configured, older archives are deleted after each
 * rename.
 */
namespace VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.RollingFile
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	
	[Serializable]
	public sealed class RollingFileLogWriter : FileLogWriter
	{
		private const long c_sizeThreshold = 1048576; //1024x1024 = 1MB
		private readonly TimeSpan _fileTimeElapsedRollInterval;
		private readonly uint _amountLogsToKeepOnDisk;
		
		public RollingFileLogWriter(RollingFileConfiguration config)
            : base(config)
		{
			this._fileTimeElapsedRollInterval = config.FileTimeElapsedRollInterval;
			this._amountLogsToKeepOnDisk = config.LogsToKeepOnDisk;
		}

		protected override void Write(LogLevel level, string message)
		{
			// Monitor locks are reentrant, so the nested locks in base.Write and OpenFile on the
			// same object do not deadlock.
			lock (_syncRoot)
			{				
				// For a missing file, File.GetLastWriteTime returns a 1601 date, so the test is
				// true and RestartFile just opens a new file.
				DateTime lastWriteTime = File.GetLastWriteTime(this._filePath);
				lastWriteTime = lastWriteTime.Add(_fileTimeElapsedRollInterval);

				if (lastWriteTime.CompareTo(DateTime.Now) < 0)
					this.RestartFile();

				base.Write(level, message);

				// Counts characters plus two for the line break, as an estimate of the bytes
				// written. For example, 1,048,000 plus a 598-character message gives 1,048,600,
				// which is at least 1,048,576 and triggers a roll.
				this._fileSize += message.Length + 2;

				if (this._fileSize >= RollingFileLogWriter.c_sizeThreshold)
					this.RestartFile();
			}
		}

		protected sealed override bool OpenFile()
		{
			bool isOpened = false;

			lock (_syncRoot)
			{
				isOpened = base.OpenFile();
			}

			return isOpened;
		}


		private void RenameFile()
		{
			string fileNameWithoutExt = Path.GetFileNameWithoutExtension(this._fileName);
			string fileExtension = Path.GetExtension(this._fileName);
			string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-ffff");

			// The archive name is "zzz", the base name, a dash, the timestamp, then the original
			// extension. The fixed prefix lets the pruning search below match archives.
			string newFileName = string.Format("zzz{0}-{1}{2}", fileNameWithoutExt, currentDateTime, fileExtension);

			// On a name clash, ".0", ".1" and so on are inserted before the extension until the
			// name is free.
			for (int n = 0; File.Exists(Path.Combine(this._folderPath, newFileName)); ++n)
			{
				newFileName = string.Format("zzz{0}-{1}.{2}{3}",
					fileNameWithoutExt, currentDateTime, n, fileExtension);
			}
			newFileName = Path.Combine(this._folderPath, newFileName);

			File.Move(this._filePath, newFileName);

			if (this._amountLogsToKeepOnDisk != 0)
			{
				string[] files = Directory.GetFiles(this._folderPath, string.Format("zzz{0}*{1}", fileNameWithoutExt, fileExtension), SearchOption.TopDirectoryOnly);
				List<FileInfo> filesInfo = new List<FileInfo>(files.Length);

				foreach (string file in files)
				{
					filesInfo.Add(new FileInfo(file));
				}

				filesInfo.Sort(delegate(FileInfo file1, FileInfo file2)
								{
									// Sorts newest first by last write time.
									return DateTime.Compare(file2.LastWriteTime, file1.LastWriteTime);
								});

				// Deletes from the oldest end down to the keep count. For example, with a keep
				// count of 3 and 5 archives, indices 4 and 3 are deleted.
				for (int i = filesInfo.Count - 1; i >= _amountLogsToKeepOnDisk; --i)
				{
					filesInfo[i].Delete();
				}
			}
		}

		/// <summary>
		/// The file must be closed before it can be moved. It is renamed only if it exists, then
		/// reopened, and the method reports whether the new writer can write.
		/// </summary>
		private bool RestartFile()
		{
			this.CloseFile();
			if (File.Exists(this._filePath))
				this.RenameFile();
			this.OpenFile();

			return this.CheckFile();
		}
	}
}
