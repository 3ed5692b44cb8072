/*
 * Checks that a logger sends formatted debug messages and unformatted error messages to the
 * backend that is set. It also checks that messages are dropped once the backend is cleared. The
 * collection keeps this test from running alongside others that set the static backend.
 */
using System;
using TorvaRio.Debug;
using Xunit;

namespace TorvaRio.Tests
{
    /// <summary>
    /// Loggers from Dbg and the backend a caller hands in.
    /// </summary>
    [Collection("Dbg.Backend")]
    public class DbgTests
    {
        [Fact]
        public void LoggersPassMessagesToTheBackendUnderTheirName()
        {
            var backend = new RecordingBackend();
            // The logger is taken before the backend is set and still reaches it, because the
            // backend is looked up on each call.
            var log = Dbg.GetLogger("Map");
            Dbg.Backend = backend;

            try
            {
                log.Debug("Adding point #{0}: {1}", 2, "(4, 0)");
                // Error does no formatting, so "{0}" stays literal.
                log.Error("at Map.Build() {0}");

                Assert.Equal(new[] { "Map DEBUG Adding point #2: (4, 0)", "Map ERROR at Map.Build() {0}" }, backend.Messages);
            }
            finally
            {
                // Clears the static backend even if an assertion fails.
                Dbg.Backend = null;
            }

            log.Debug("dropped {0}", 1);
            log.Error("dropped");
            // The two dropped calls leave the count at 2.
            Assert.Equal(2, backend.Messages.Count);
        }
    }
}
