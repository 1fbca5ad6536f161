/*
 * Checks that a variable watcher keeps polling after reads throw. The watcher gets a factory that
 * builds a data access facade for each device. The facade's invocation handler passes every
 * request straight to one in-process service, whose first two reads throw TimeoutException and
 * whose later reads answer 75 for every identifier. The test starts the watcher, waits up to ten
 * seconds for VariablesChanged, and reads the watched value. The finally block always stops the
 * watcher, so its polling never outlives the test.
 */
using System;
using System.Linq;
using System.Threading;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Security;
using BelneVel.OnlineServicesFacade;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// Watching controller variables (060's VariableWatcher) over a data access facade whose service answers in
    /// process: a read that fails now and then must not end the watching.
    /// </summary>
    public class VariableWatcherTests
    {
        [Fact]
        public void WatchingGoesOnAfterReadsThatTimedOut()
        {
            var service = new ControllerData(failures: 2);
            // The factory wraps each DeviceInfo it receives around the one shared service, so
            // every facade the watcher creates counts down the same failure counter.
            var watcher = new VariableWatcher(new DeviceInfo { BaseAddress = "127.0.0.1" }, 50.0, d => new ControllerDataAccess(d, service));
            // The event handler may run on the watcher's thread; setting this event is how it
            // wakes the blocked test thread.
            var changed = new ManualResetEventSlim();
            watcher.VariablesChanged += (s, e) => changed.Set();
            watcher.AddVariable(new DataIdentifier("$OV_PRO", "KRC:\\"));

            watcher.Start();
            try
            {
                // Wait returns false when the ten seconds pass, so a watcher that stopped after
                // the timeouts fails the test instead of hanging it.
                Assert.True(changed.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(75, watcher.GetVariable(new DataIdentifier("$OV_PRO", "KRC:\\")).CurrentValue.Value);
            }
            finally
            {
                watcher.Stop();
            }
        }

        /// <summary>
        /// Overrides only the creation of the invocation handler, so requests reach the in-process
        /// service instead of a remote one.
        /// </summary>
        private sealed class ControllerDataAccess : DataAccessFacade
        {
            private readonly IAsyncDataAccessService service;

            public ControllerDataAccess(DeviceInfo target, IAsyncDataAccessService service) : base(target) => this.service = service;

            protected override IInvocationHandler<IAsyncDataAccessService> CreateInvocationHandler() => new Handler(service);
        }

        private sealed class Handler : IInvocationHandler<IAsyncDataAccessService>
        {
            private readonly IAsyncDataAccessService service;

            public Handler(IAsyncDataAccessService service) => this.service = service;

            /// <summary>
            /// Both overloads ignore the request name and the proxy flag, run the request at once
            /// on the same thread, and let the service's exceptions reach the caller unchanged.
            /// </summary>
            public void ExecuteRequest(Action<IAsyncDataAccessService> request, string requestName, bool forceUseExistingProxy) => request(service);

            public TResponse ExecuteRequest<TResponse>(Func<IAsyncDataAccessService, TResponse> request, string requestName, bool forceUseExistingProxy) => request(service);

            /// <summary>
            /// Nothing to release: the handler does not own the service.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>The controller's data access service: its first reads time out, later ones answer 75.</summary>
        private sealed class ControllerData : IAsyncDataAccessService
        {
            /// <summary>
            /// Remaining number of reads that must fail; it is shared by every facade built over
            /// this service.
            /// </summary>
            private int failures;

            public ControllerData(int failures) => this.failures = failures;

            public ResponseReadDataAccess Read(RequestReadDataAccess request)
            {
                // Interlocked keeps the count correct if reads arrive from more than one thread.
                // With 2: the first read leaves 1 and throws, the second leaves 0 and throws, the
                // third leaves -1 and answers.
                if (Interlocked.Decrement(ref failures) >= 0)
                    throw new TimeoutException("The controller did not answer in time.");
                return new ResponseReadDataAccess
                {
                    DataValues = request.Identifiers.Select(i => new DataValue { Identifier = i, Values = new[] { new TimestampedValue(DateTime.Now, 75) } }).ToArray()
                };
            }

            /// <summary>
            /// Every member except the synchronous Read throws NotSupportedException, so this
            /// service answers nothing else.
            /// </summary>
            public ResponseWriteDataAccess Write(RequestWriteDataAccess request) => throw new NotSupportedException();
            public IAsyncResult BeginRead(RequestReadDataAccess request, AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public ResponseReadDataAccess EndRead(IAsyncResult result) => throw new NotSupportedException();
            public IAsyncResult BeginWrite(RequestWriteDataAccess request, AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public ResponseWriteDataAccess EndWrite(IAsyncResult result) => throw new NotSupportedException();
            public GetRolesResult GetRoles(GetRolesRequest request) => throw new NotSupportedException();
        }
    }
}
