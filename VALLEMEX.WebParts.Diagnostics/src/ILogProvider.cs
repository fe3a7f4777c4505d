/*
 * Contract for a logger that routes messages at flag levels to per-level writers, with a
 * token-guarded one-time secure initialization and shutdown.
 */
using System;

namespace VALLEMEX.WebParts.Diagnostics
{
    public interface ILogProvider
    {
        void AddWriter(LogLevel level, LogWriters.LogWriterBase target);
        void LogMessage(LogLevel level, string source, string message, bool includeStackTrace);
        void LogMessage(LogLevel level, string message);
        void LogMessage(string message);
        void LogMessage(LogLevel level, string source, string message);
        void LogMessage(Message message);
        bool EnableSecureInitialization(out Guid securityToken);
        void Shutdown(Guid securityToken);
    }
}
