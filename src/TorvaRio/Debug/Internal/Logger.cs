using System;

namespace TorvaRio.Debug.Internal
{
    /// <summary>
    /// Passes each message, tagged with its level, to the backend set in Dbg.Backend at the time
    /// of the call.
    /// </summary>
    public class Logger : ILogger
    {
        public Logger(String name)
        {
            Name = name;
        }

        public String Name { get; private set; }

        public void Debug(String format, params Object[] args)
        {
            Log(LogLevel.DEBUG, String.Format(format, args));
        }

        public void Error(String message)
        {
            Log(LogLevel.ERROR, message);
        }

        void Log(LogLevel level, String message)
        {
            var backend = Dbg.Backend;

            if (backend != null)
            {
                backend.LogMessage(this, level, message);
            }
        }
    }
}
