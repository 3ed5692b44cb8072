using System;
using TorvaRio.Debug;

namespace VoronoiExample
{
    /// <summary>
    /// Writes each message to the console with its level and its logger's name.
    /// </summary>
    public class ConsoleBackend : ILoggerBackend
    {
        public void LogMessage(ILogger log, LogLevel level, String message)
        {
            Console.WriteLine("[{0}] {1}: {2}", level, log.Name, message);
        }

        public void LogException(ILogger log, LogLevel level, Exception ex)
        {
            LogMessage(log, level, ex.ToString());
        }
    }
}
