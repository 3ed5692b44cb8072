/*
 * Receives log output from an ILogger, either a message or an exception, each tagged with a level.
 */
using System;

namespace TorvaRio.Debug
{
    public interface ILoggerBackend
    {
        void LogMessage(ILogger log, LogLevel level, string message);

        void LogException(ILogger log, LogLevel level, Exception ex);
    }
}
