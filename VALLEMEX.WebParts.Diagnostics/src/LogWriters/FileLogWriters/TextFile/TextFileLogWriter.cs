/*
 * Writes log lines to one plain text file, using FileLogWriter's lazy opening and append behavior.
 * It adds only a lock around OpenFile and does no size or time rolling.
 */
namespace VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.TextFile
{
	using System;
	
	[Serializable]
	public class TextFileLogWriter : FileLogWriter
	{
		public TextFileLogWriter(TextFileConfiguration config)
			: base(config)
		{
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

		private bool RestartFile()
		{
			this.CloseFile();
			this.OpenFile();

			return this.CheckFile();
		}
	}
}
