/*
 * Checks that a logger from LoggerFactory.Default writes through the trace, log4net and NLog
 * providers, each filtered by the level that library is configured with. The static constructor
 * adds all three providers once, so every logger in these tests writes to all of them. Each test
 * configures only its own sink and inspects what reached it.
 */
using System;
using System.Linq;
using Landalia.Logging;
using Landalia.Logging.Log4Net;
using Landalia.Logging.NLog;
using Landalia.Logging.Trace;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Logging.Tests
{
    /// <summary>Loggers from LoggerFactory.Default writing through the providers the programs add at start.</summary>
    public class LandaliaProviderTests
    {
        static LandaliaProviderTests()
        {
            LoggerFactory.Default.AddNLog().AddTraceLogger().AddLog4Net();
        }

        [Fact]
        public void TraceSourceProvider_WritesFromConfiguredLevel_WithExceptionText()
        {
            ILogger logger = LoggerFactory.Default.GetLogger("Landalia.Tests.Trace");

            logger.Info("below level");
            // The message delegate throws, so the test would fail if Debug built the message for a
            // level that is off.
            logger.Debug(() => throw new InvalidOperationException("message built for a disabled level"));
            // The argument is formatted into the text, giving disk C almost full.
            logger.Warn("disk {0} almost full", "C");
            logger.Fatal("stopped", new InvalidOperationException("boom"));

            var events = RecordingTraceListener.Of("landalia").ToArray();
            Assert.Equal(2, events.Length);
            Assert.Equal("Warning: disk C almost full", events[0]);
            // Fatal reaches the trace listener as the Critical event type, with the exception's
            // text after a line break.
            Assert.StartsWith("Critical: stopped" + Environment.NewLine + "System.InvalidOperationException: boom", events[1]);
        }

        [Fact]
        public void Log4NetProvider_WritesFromConfiguredLevel_WithException()
        {
            // The repository is taken for the provider's assembly, so the logger configured here
            // is the one the provider writes to.
            var hierarchy = (Hierarchy)log4net.LogManager.GetRepository(typeof(Log4NetLoggerProvider).Assembly);
            var sink = new MemoryAppender();
            var log4NetLogger = (Logger)hierarchy.GetLogger("Landalia.Tests.Log4Net");
            log4NetLogger.Level = log4net.Core.Level.Warn;
            log4NetLogger.AddAppender(sink);
            // An unconfigured log4net hierarchy treats every level as disabled, so it must be
            // marked configured before the appender sees anything.
            hierarchy.Configured = true;

            ILogger logger = LoggerFactory.Default.GetLogger("Landalia.Tests.Log4Net");
            logger.Info("below level");
            logger.Trace("trace goes out as debug, also below");
            logger.Warn("careful");
            logger.Error("failed", new InvalidOperationException("boom"));

            var events = sink.GetEvents();
            Assert.Equal(new[] { "WARN careful", "ERROR failed" }, events.Select(e => e.Level + " " + e.RenderedMessage));
            Assert.Contains("boom", events[1].GetExceptionString());
        }

        [Fact]
        public void NLogProvider_WritesFromConfiguredLevel_WithExceptionText()
        {
            var sink = new MemoryTarget("memory") { Layout = "${level}|${logger}|${message}|${exception:format=tostring}" };
            var configuration = new LoggingConfiguration();
            // Only the logger named by the full class name gets Warn to Fatal, and GetLogger<T>
            // uses that same name as its category.
            configuration.AddRule(NLog.LogLevel.Warn, NLog.LogLevel.Fatal, sink, typeof(LandaliaProviderTests).FullName);
            NLog.LogManager.Configuration = configuration;

            ILogger logger = LoggerFactory.GetLogger<LandaliaProviderTests>();
            logger.Info("below level");
            // Without arguments the braces stay literal; the expected string below doubles them
            // only because it is interpolated.
            logger.Log(LogLevel.Warning, "literal {braces}");
            logger.Log(LogLevel.Critical, "stopped", new InvalidOperationException("boom"));
            // LogLevel.None writes nothing, which the count of two confirms.
            logger.Log(LogLevel.None, "never written");

            Assert.Equal(2, sink.Logs.Count);
            // The trailing bar is the empty exception part of the layout.
            Assert.Equal($"Warn|{typeof(LandaliaProviderTests).FullName}|literal {{braces}}|", sink.Logs[0]);
            Assert.StartsWith("Fatal|", sink.Logs[1]);
            Assert.Contains("|stopped|System.InvalidOperationException: boom", sink.Logs[1]);
        }
    }
}
