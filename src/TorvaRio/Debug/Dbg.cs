using System;
using TorvaRio.Debug.Internal;

namespace TorvaRio.Debug
{
    /// <summary>
    /// Hands out named loggers, which pass their messages to Backend; while no backend is set,
    /// messages are dropped.
    /// </summary>
    public static class Dbg
    {
        public static ILoggerBackend Backend { get; set; }

        public static ILogger GetLogger(String name)
        {
            return new Logger(name);
        }
    }
}
