/*
 * Writes formatted log lines to one file, append-only. The file is opened lazily on the first
 * write and kept open. A per-instance lock guards the writer across Write, OpenFile and Dispose.
 * Derived writers can override CheckFile and OpenFile. They also reuse _fileSize, which tracks the
 * file's length when it is opened and starts from the existing file's length at construction.
 */
namespace VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters
{
	using System;
	using System.IO;
	using System.Threading;

	/// <summary> The base class for writing logs to a file. </summary>
	[Serializable]
	public abstract class FileLogWriter : LogWriterBase, IDisposable
	{
		/// <summary>
		/// The lock object, assigned once in the constructor. Derived classes lock the same object.
		/// </summary>
		protected readonly object _syncRoot = null;
		private StreamWriter _writer = null;
		protected readonly string _folderPath = null;
		protected readonly string _fileName = null;
		protected readonly string _filePath = null;
		protected long _fileSize;

		protected override void Write(LogLevel level, string message)
		{
			lock (this._syncRoot)
			{
				// CheckFile returns true if a writer is already open. Otherwise OpenFile creates
				// one. If neither gives a writable stream, the message is dropped.
				if (this.CheckFile() || this.OpenFile())
				{
					this._writer.WriteLine(message);
				}
			}
		}

		/// <summary>
		/// Creates a message by the specified parameters.
		/// </summary>
		/// <param name="msg">The msg.</param>
		internal override void MakeMessage(Message msg)
		{
			string message;

			// A thread name is appended as " - [name]" only when the creating thread was named.
			if (string.IsNullOrEmpty(msg.ThreadName))
				message = string.Format("{0} {1} : {2} > {3}", msg.DateTime.ToString("ddd yyyy/MM/dd HH:mm:ss.fffff"), msg.LogLevel.ToString(), msg.Source, msg.LogMessage);
			else
				message = string.Format("{0} {1} : {2} > {3} - [{4}]", msg.DateTime.ToString("ddd yyyy/MM/dd HH:mm:ss.fffff"), msg.LogLevel.ToString(), msg.Source, msg.LogMessage, msg.ThreadName);

			this.Write(msg.LogLevel, message);
		}


		public FileLogWriter(IFileConfiguration config)
		{
			// The field is always null here, so this assigns a new lock object.
			if (_syncRoot == null)
				Interlocked.CompareExchange(ref this._syncRoot, new Object(), null);

			this._folderPath = config.FolderPath;

			// Creates the folder up front so that the FileStream opened later in append mode only
			// has to create the file.
			if (!Directory.Exists(this._folderPath))
				Directory.CreateDirectory(this._folderPath);

			this._fileName = config.FileName;
			this._filePath = Path.Combine(config.FolderPath, config.FileName);

			if (File.Exists(_filePath))
			{
				FileInfo file = new FileInfo(this._filePath);
				this._fileSize = file.Length;
			}
		}

		/// <summary>
		/// True only when a writer exists and its stream still accepts writes.
		/// </summary>
		protected virtual bool CheckFile()
		{
			return this._writer != null && this._writer.BaseStream.CanWrite;
		}

		protected virtual bool OpenFile()
		{
			FileInfo fileInfo;

			if (File.Exists(this._filePath))
			{
				// Releases any open writer before reopening, so one instance never holds two
				// handles to the file.
				this.CloseFile();

				fileInfo = new FileInfo(this._filePath);

				// Clears the read-only flag, because opening with write access would fail on a
				// read-only file.
				if (fileInfo.IsReadOnly)
					fileInfo.IsReadOnly = false;

				this._fileSize = fileInfo.Length;
			}
			else
				this._fileSize = 0;

			// Append mode creates the file if it is missing. FileShare.Read lets other processes
			// read the log while it is open.
			FileStream file = new FileStream(this._filePath, FileMode.Append, FileAccess.Write, FileShare.Read);
			this._writer = new StreamWriter(file);
			// AutoFlush pushes each line to the file immediately, so a crash loses no buffered
			// lines.
			this._writer.AutoFlush = true;

			return this.CheckFile();
		}

		protected bool CloseFile()
		{
			bool closed = false;

			// The assignment captures whether a writable writer existed, so the method returns
			// true only if it actually closed one.
			if (closed = this.CheckFile())
			{
				this._writer.Close();
				this._writer = null;
			}

			return closed;
		}

		public string FilePath
		{
			get { return this._filePath; }
		}

		#region IDisposable Members

		public override void Dispose()
		{
			lock (this._syncRoot)
			{
				if (this._writer != null)
				{
					this._writer.Close();
					this._writer.Dispose();
					this._writer = null;
				}
			}
		}

		#endregion //IDisposable Implementation
	}
}
