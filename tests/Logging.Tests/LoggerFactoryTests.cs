/*
 * Checks the fan-out of LoggerFactory using recording providers. Loggers are cached per name or
 * type, each write goes to every provider added so far, and a failure in one provider is collected
 * and rethrown after the others have run. Removal and disposal decide which providers still see
 * messages. RecordingProvider records which keys it was asked for and what was written, and
 * RecordingLogger writes into it or throws when Fails is set.
 */
using System;
using System.Collections.Generic;
using Landalia.Logging;
using Landalia.Logging.Loggers;
using Xunit;

namespace Logging.Tests
{
    public class LoggerFactoryTests
    {
        private class RecordingProvider : ILoggerProvider
        {
            /// <summary>
            /// Each write as level and text, in arrival order.
            /// </summary>
            public readonly List<(LogLevel, string)> Written = new List<(LogLevel, string)>();
            /// <summary>
            /// Each logger request, prefixed with name or type according to the GetLogger overload
            /// used.
            /// </summary>
            public readonly List<string> Requested = new List<string>();
            public bool Fails;
            public bool Disposed;

            public ILogger GetLogger(string categoryName)
            {
                Requested.Add("name " + categoryName);
                return new RecordingLogger(this);
            }

            public ILogger GetLogger(Type type)
            {
                Requested.Add("type " + type.Name);
                return new RecordingLogger(this);
            }

            public void Dispose() => Disposed = true;
        }

        private class RecordingLogger : LoggerBase
        {
            private readonly RecordingProvider provider;

            public RecordingLogger(RecordingProvider provider) => this.provider = provider;

            /// <summary>
            /// Always enabled, so every level reaches Log.
            /// </summary>
            public override bool IsEnabled(LogLevel level) => true;

            /// <summary>
            /// Folds the exception message into the text, e.g. low memory with heap gives low
            /// memory / heap.
            /// </summary>
            public override void Log(LogLevel level, string message, Exception exception) => Log(level, message + " / " + exception.Message);

            public override void Log(LogLevel level, string message)
            {
                if (provider.Fails)
                    throw new InvalidOperationException("provider down");
                provider.Written.Add((level, message));
            }
        }

        [Fact]
        public void SameKeyGivesSameLogger_WhichWritesToEveryProvider_AlsoOnesAddedLater()
        {
            ILoggerFactory factory = new LoggerFactory();
            var first = new RecordingProvider();
            var later = new RecordingProvider();
            factory.AddProvider(first);

            ILogger logger = factory.GetLogger("Category");
            ILogger byType = factory.GetLogger(typeof(LoggerFactoryTests));
            // Added after both loggers exist, yet it still receives the Error below and requests
            // for the two cached keys.
            factory.AddProvider(later);
            logger.Error("failed");

            Assert.Same(logger, factory.GetLogger("Category"));
            Assert.Same(byType, factory.GetLogger(typeof(LoggerFactoryTests)));
            // A type and its full name are separate keys, and keys are case-sensitive, so this
            // call and the next each create a new logger.
            Assert.NotSame(byType, factory.GetLogger(typeof(LoggerFactoryTests).FullName));
            Assert.NotSame(logger, factory.GetLogger("category"));
            Assert.Equal(new[] { (LogLevel.Error, "failed") }, first.Written);
            Assert.Equal(new[] { (LogLevel.Error, "failed") }, later.Written);
            // The third request comes from the full-name call; GetRange(0, 3) leaves out the
            // fourth, from the lower-case category.
            Assert.Equal(new[] { "name Category", "type LoggerFactoryTests", "name Logging.Tests.LoggerFactoryTests" }, later.Requested.GetRange(0, 3));
            Assert.Equal(new[] { first, later }, factory.Providers);
        }

        [Fact]
        public void FailingProvider_DoesNotStopTheOthers_AndIsReportedAfterwards()
        {
            ILoggerFactory factory = new LoggerFactory();
            var failing = new RecordingProvider { Fails = true };
            var working = new RecordingProvider();
            factory.AddProvider(failing);
            factory.AddProvider(working);

            // The failing provider comes first, yet the working one still gets its message before
            // the AggregateException carries the single failure.
            var error = Assert.Throws<AggregateException>(() => factory.GetLogger("Category").Warn("low memory", new OutOfMemoryException("heap")));

            Assert.Equal("provider down", Assert.Single(error.InnerExceptions).Message);
            Assert.Equal(new[] { (LogLevel.Warn, "low memory / heap") }, working.Written);
        }

        [Fact]
        public void RemovedProvider_GetsNoMoreMessages_AndDisposedFactoryDisposesProviders()
        {
            ILoggerFactory factory = new LoggerFactory();
            var removed = new RecordingProvider();
            var kept = new RecordingProvider();
            factory.AddProvider(removed);
            factory.AddProvider(kept);
            ILogger logger = factory.GetLogger("Category");

            factory.RemoveProvider(removed);
            logger.Info("after removal");
            factory.Dispose();

            Assert.Empty(removed.Written);
            Assert.Equal(new[] { (LogLevel.Info, "after removal") }, kept.Written);
            // Dispose reaches only providers still in the factory, so the removed one stays
            // undisposed.
            Assert.False(removed.Disposed);
            Assert.True(kept.Disposed);
            // A disposed factory refuses to hand out further loggers.
            Assert.Throws<ObjectDisposedException>(() => factory.GetLogger("Category"));
        }
    }
}
