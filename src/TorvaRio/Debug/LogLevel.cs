/*
 * Four log levels, numbered 0 for DEBUG through 3 for ERROR.
 */
namespace TorvaRio.Debug
{
    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR
    }
}
