/*
 * Checks the trace logger provider. The static constructor adds it to the shared
 * LoggerFactory.Default once for the class, and its events land in the RecordingTraceListener
 * queue named by the configuration.
 */
using System;
using System.Linq;
using BelneVel.Logging;
using BelneVel.Logging.Trace;
using Xunit;

namespace Logging.Tests
{
    public class BelneVelLoggingTests
    {
        static BelneVelLoggingTests()
        {
            LoggerFactory.Default.AddTraceLogger();
        }

        [Fact]
        public void TraceSourceProvider_WritesFromConfiguredLevel_WithExceptionText()
        {
            ILogger logger = LoggerFactory.Default.GetLogger("BelneVel.Tests.Trace");

            logger.Info("below level");
            logger.Warn("careful");
            logger.Error("failed", new InvalidOperationException("boom"));

            var events = RecordingTraceListener.Of("belnevel").ToArray();
            // Info is below the configured level and is dropped, leaving the Warning and the
            // Error, which has the exception text after a line break.
            Assert.Equal(2, events.Length);
            Assert.Equal("Warning: careful", events[0]);
            Assert.StartsWith("Error: failed" + Environment.NewLine + "System.InvalidOperationException: boom", events[1]);
            // Asking again for the same name returns the same logger instance.
            Assert.Same(logger, LoggerFactory.Default.GetLogger("BelneVel.Tests.Trace"));
        }
    }
}
