/*
 * Single-bit flag values, so several levels combine into one mask.
 */
using System;

namespace VALLEMEX.WebParts.Diagnostics
{
	[Serializable]
	[Flags]
	public enum LogLevel
	{
		Fatal = 1,
		Error = 2,
		Warn = 4,
		Infrastructure = 8,
		Info = 16,
		Debug = 32
	}
}
