/*
 * Read-only timing and level-filter settings used by the log dequeue thread.
 */
namespace VALLEMEX.WebParts.Diagnostics.Configuration
{
    interface ILogProviderSettings
    {
        int DequeueThreadShutdownWaitTime { get; }
        LogLevel RunningLogLevel { get;  }
        int SleepInterval { get; }
    }
}
