using System;
using System.Collections.Generic;
using TorvaRio.Debug;

namespace TorvaRio.Tests
{
    /// <summary>
    /// A caller's backend that keeps every message it is handed, as "name LEVEL message".
    /// </summary>
    public class RecordingBackend : ILoggerBackend
    {
        public readonly List<String> Messages = new List<String>();

        public void LogMessage(ILogger log, LogLevel level, String message)
        {
            Messages.Add(log.Name + " " + level + " " + message);
        }

        public void LogException(ILogger log, LogLevel level, Exception ex)
        {
            throw new NotSupportedException();
        }
    }
}
