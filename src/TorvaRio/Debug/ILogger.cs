using System;

namespace TorvaRio.Debug
{
    /// <summary>
    /// A named source of log messages; Dbg.GetLogger hands them out.
    /// </summary>
    public interface ILogger
    {
        String Name { get; }

        void Debug(String format, params Object[] args);

        /// <summary>
        /// Passes the message on as it is, without formatting.
        /// </summary>
        void Error(String message);
    }
}
