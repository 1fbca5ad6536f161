/*
 * Drives MessageCollector against an in-process monitoring service. ControllerMonitoring swaps its
 * invocation handler for Handler, which calls LogFileService directly. That service answers each
 * log request from the test's files and returns only lines whose counter is above the request's
 * last counter. The test writes the files, starts collecting both sources and waits on the
 * callback's results, then appends a line to check that only the new message arrives. The callback
 * list is shared with the polling helpers, so both sides lock it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Monitoring;
using BelneVel.Contracts.Security;
using BelneVel.Diagnostics.LogViewer;
using BelneVel.OnlineServicesFacade;
using Xunit;

namespace Diagnosis.Tests
{
    /// <summary>
    /// The controller log view (064's LogViewEditorComponent): its view model (WPF) takes the controller's
    /// message log and system log through 064's MessageCollector. Here a controller's monitoring service serves
    /// the two logs from two files the test writes (one message a line: counter;severity;module;number;text).
    /// </summary>
    public class LogViewTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance gives every test its own folder, because xUnit builds a new
        /// instance for each test; Dispose removes the folder with all its files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "LogViewTests_" + Guid.NewGuid().ToString("N"));

        public LogViewTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void MessageLogAndSystemLog_ArriveFromTheControllersLogFiles()
        {
            var messages = Path.Combine(folder, "Messages.log");
            var systemLog = Path.Combine(folder, "SystemLog.log");
            File.WriteAllLines(messages, new[] { "1;2;Drives;26;Drive error", "2;4;Safety;12010;Safety stop" });
            // Writes 250 lines with counters 1 to 250; the last one, Boot step 250, is checked
            // after collecting.
            File.WriteAllLines(systemLog, Enumerable.Range(1, 250).Select(i => i + ";8;Kernel;" + i + ";Boot step " + i));

            var received = new List<LogMessageResult>();
            var states = new List<ConnectionChangedEventHandlerArgs>();
            // Keys are the source names the collector asks for, and the service looks up the file
            // under the request's SourceName, so an unknown source would throw
            // KeyNotFoundException.
            var facade = new ControllerMonitoring(new Dictionary<string, string> { { @"krc.message:\Messages", messages }, { @"krc.message:\SystemLog", systemLog } });
            // The callback takes the same lock as Texts, because results are added while the test
            // thread reads them.
            using (var collector = new MessageCollector(facade, r => { lock (received) received.Add(r); }, new DefaultDispatcherAccess(null), null))
            {
                collector.ConnectionChanged += states.Add;
                // The count is read before any collecting starts and already matches the 250 lines
                // of the file.
                Assert.Equal(250, collector.NumberOfSysLogMessages);

                collector.StartCollectingSystemLog();
                collector.ConnectAndCollectMessageLog();
                Assert.True(WaitFor(() => Texts(received, "SystemLog").Count == 250 && Texts(received, "Messages").Count == 2));
                Assert.Equal(new[] { "Drive error", "Safety stop" }, Texts(received, "Messages"));
                Assert.Equal("Boot step 250", Texts(received, "SystemLog").Last());

                // A message the controller logs later arrives with the next poll, alone.
                File.AppendAllLines(messages, new[] { "3;1;Kernel;1;Emergency stop" });
                Assert.True(WaitFor(() => Texts(received, "Messages").Count == 3));
                Assert.Equal("Emergency stop", Texts(received, "Messages").Last());
            }

            var state = Assert.Single(states);
            Assert.True(state.Connected);
        }

        /// <summary>
        /// EndsWith matches the short name against full source names such as
        /// krc.message:\SystemLog, and the list is copied under the lock so the caller can use it
        /// after release.
        /// </summary>
        private static List<string> Texts(List<LogMessageResult> received, string source)
        {
            lock (received)
                return received.Where(r => r.Source.EndsWith(source)).SelectMany(r => r.Messages).Select(m => m.Text).ToList();
        }

        /// <summary>
        /// Polls every 50 ms for at most 20 seconds and evaluates once more at the end, so a
        /// condition that turns true right at the deadline still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < deadline) Thread.Sleep(50);
            return condition();
        }

        /// <summary>The monitoring facade of a controller whose service answers in process.</summary>
        private sealed class ControllerMonitoring : MonitoringFacade
        {
            private readonly Dictionary<string, string> logFiles;

            /// <summary>
            /// The base address is loopback, but the requests themselves go through the handler
            /// created below.
            /// </summary>
            public ControllerMonitoring(Dictionary<string, string> logFiles) : base(new DeviceInfo { BaseAddress = "127.0.0.1" }) => this.logFiles = logFiles;

            protected override IInvocationHandler<IMonitoringService> CreateInvocationHandler() => new Handler(new LogFileService(logFiles));
        }

        private sealed class Handler : IInvocationHandler<IMonitoringService>
        {
            private readonly IMonitoringService service;

            public Handler(IMonitoringService service) => this.service = service;

            /// <summary>
            /// Both overloads ignore the request name and the proxy flag and run the request on the
            /// service at once, on the calling thread.
            /// </summary>
            public void ExecuteRequest(Action<IMonitoringService> request, string requestName, bool forceUseExistingProxy) => request(service);

            public TResponse ExecuteRequest<TResponse>(Func<IMonitoringService, TResponse> request, string requestName, bool forceUseExistingProxy) => request(service);

            public void Dispose()
            {
            }
        }

        /// <summary>The controller's monitoring service: each log source read from its file, newer than the last counter.</summary>
        private sealed class LogFileService : IMonitoringService
        {
            private readonly Dictionary<string, string> logFiles;

            public LogFileService(Dictionary<string, string> logFiles) => this.logFiles = logFiles;

            public ResponseReadLogMessages ReadLogMessages(RequestReadLogMessages request) => new ResponseReadLogMessages
            {
                LogMessageResults = request.ParameterList.Select(p =>
                {
                    // The whole file is read again on every request, so lines appended later are
                    // seen; only counters above the caller's LastCounter are kept.
                    var newer = File.ReadAllLines(logFiles[p.SourceName]).Select(Parse).Where(m => m.Counter > p.LastCounter).ToList();
                    // At most MaxBufferSize messages go back and ItemsLeft counts the rest. With
                    // 250 newer lines and a buffer of 100, that is 100 messages and 150 left;
                    // Math.Max keeps the count at 0 when fewer lines remain.
                    return new LogMessageResult { Source = p.SourceName, Messages = newer.Take(p.MaxBufferSize).ToList(), ItemsLeft = Math.Max(0, newer.Count - p.MaxBufferSize) };
                }).ToList()
            };

            private static LogMessage Parse(string line)
            {
                var f = line.Split(';');
                // Fields are counter;severity;module;number;text, and the time is the moment of
                // reading, not a value from the file.
                return new LogMessage { Counter = int.Parse(f[0]), Severity = (MessageSeverity)int.Parse(f[1]), Module = f[2], Number = int.Parse(f[3]), Text = f[4], Time = DateTime.Now, Type = MessageType.All };
            }

            /// <summary>
            /// The remaining service members are not used for log reading and throw if called.
            /// </summary>
            public ResponseSubscription DataSubscription(RequestDataSubscription request) => throw new NotSupportedException();
            public ResponseGetDataPoints GetDataPoints(RequestGetDataPoints request) => throw new NotSupportedException();
            public ResponseGetDataSources GetDataSources(RequestGetDataSources request) => throw new NotSupportedException();
            public ResponseSubscription LogSubscription(RequestLogSubscription request) => throw new NotSupportedException();
            public ResponseReadData ReadData(RequestReadData request) => throw new NotSupportedException();
            public ResponseGetLogSources GetLogSources(RequestGetLogSources request) => throw new NotSupportedException();
            public void Unsubscribe(RequestCancellation request) => throw new NotSupportedException();
            public GetRolesResult GetRoles(GetRolesRequest request) => throw new NotSupportedException();
        }
    }
}
