using System;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Contracts.Spoc;
using BelneVel.OnlineServicesFacade;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Simulation;

namespace LanviTix.Programming.Online.Simulation
{
    /// <summary>
    /// Represents a online controller operation context.
    /// </summary>
    public class OnlineSimulationOperationContext : ISimulationOperationContext, IDisposable
    {
        #region Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineSimulationOperationContext>();
        private readonly object spocLock = new object();
        private readonly ManualResetEvent spocStateEvent;
        private readonly IUserAccessFacade userAccess;
        private bool disposed;
        private SpocState requestState;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Creates a new instance of <see cref="OnlineSimulationOperationContext"/> type.
        /// </summary>
        public OnlineSimulationOperationContext(IUserAccessFacade userAccess)
        {
            this.userAccess = userAccess ?? throw new ArgumentNullException(nameof(userAccess));
            // Subscribing before any request means a state change raised during the first
            // RequestSpoc call still reaches the wait handle.
            this.userAccess.SpocStateChanged += OnSpocStateChanged;

            // Starts unsignalled so the wait in RequestAccess blocks until a state change other
            // than Available arrives, until Dispose sets it, or until the request is cancelled.
            this.spocStateEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="OnlineSimulationOperationContext"/> class.
        /// </summary>
        ~OnlineSimulationOperationContext()
        {
            this.Dispose(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs if the spoc has become available.
        /// </summary>
        public event EventHandler AccessGranted;

        /// <summary>
        /// Occurs if the spoc access has been revoked.
        /// </summary>
        public event EventHandler AccessRevoked;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the online address of the controller.
        /// </summary>
        public string OnlineAddress { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public void Operate(double percentage)
        {
            if (this.HasAccess())
            {
                this.userAccess.Operate(percentage);
            }
        }

        /// <inheritdoc />
        public bool HasAccess()
        {
            return this.userAccess.HasSpoc();
        }

        /// <inheritdoc />
        public void RequestAccess(Action<string> accessNotifyMessage, CancellationToken cancellationToken)
        {
            lock (this.spocLock)
            {
                // Cleared under the lock so a signal left from an earlier request cannot release
                // this wait at once.
                this.spocStateEvent.Reset();

                // It is already available.
                if (this.RequestSpoc(accessNotifyMessage, cancellationToken) == SpocRequestState.AlreadyAvailable)
                {
                    return;
                }
            }

            // Wait until the spoc state has changed.
            WaitHandle.WaitAny(new[] { this.spocStateEvent, cancellationToken.WaitHandle });

            // Cancellation here returns quietly, without raising AccessGranted and without
            // throwing.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // If we don't get access, then an exception is thrown.
            if (!this.userAccess.HasSpoc())
            {
                throw new OperationAccessDeniedException("Remote access denied");
            }

            this.RaiseAccessGranted();
        }

        /// <inheritdoc />
        public void RequestAccess(CancellationToken cancellationToken)
        {
            this.RequestAccess(null, cancellationToken);
        }

        /// <inheritdoc />
        public void Start()
        {
            this.userAccess.StartRemoteOperating();
        }

        /// <inheritdoc />
        public void Stop()
        {
            this.userAccess.StopRemoteOperating();
        }

        /// <summary>
        /// Releases resources used by the operation.
        /// </summary>
        /// <param name="disposing">Indicates if managed resources must be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Releases any thread blocked in RequestAccess, which then finds no access and
                    // throws OperationAccessDeniedException unless cancelled.
                    this.spocStateEvent.Set();
                    this.userAccess.SpocStateChanged -= this.OnSpocStateChanged;
                }
            }

            this.disposed = true;
        }

        #endregion

        #region Private Methods

        private void OnSpocStateChanged(object sender, SpocStateEventArgs args)
        {
            // Available alone does not release the waiter, so the wait only ends on a decisive
            // state such as Own or a denial.
            if (args.State != SpocState.Available)
            {
                this.spocStateEvent.Set();
            }

            // Compares against the state before this event; losing Own, or being Requested and
            // then held in the guard state, counts as a revocation.
            if (this.requestState == SpocState.Own
                || (this.requestState == SpocState.Requested && args.State == SpocState.HeldInNcGuard))
            {
                this.RaiseAccessRevoked();
            }

            // Stored last so the next event compares against this one.
            this.requestState = args.State;
        }

        private void RaiseAccessGranted()
        {
            this.AccessGranted?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseAccessRevoked()
        {
            this.AccessRevoked?.Invoke(this, EventArgs.Empty);
        }

        private SpocRequestState RequestSpoc(Action<string> accessNotifyMessage, CancellationToken cancellationToken)
        {
            // The notify callback runs at most once per request, either on the first success or on
            // the first failure.
            bool shouldNotify = true;
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var result = this.userAccess.RequestSpoc();
                    if (shouldNotify)
                    {
                        // On success the callback gets null, so the caller can show its waiting
                        // text without an error detail.
                        accessNotifyMessage?.Invoke(null);
                        shouldNotify = false;
                    }

                    Logger.Debug("Request for user access was replied with {0}", result);

                    return result;
                }
                catch (Exception exception)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // With no callback the first failure ends the request; with one, it keeps
                    // retrying until it succeeds or is cancelled.
                    if (accessNotifyMessage == null)
                    {
                        // No action to run in the meantime, so we let the request fail.
                        throw new OperationAccessDeniedException(exception.Message, exception);
                    }

                    if (shouldNotify)
                    {
                        accessNotifyMessage(exception.Message);
                        shouldNotify = false;
                    }

                    // Retries once a second; if cancelled during the delay, Wait throws
                    // OperationCanceledException out of this method.
                    Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).Wait(cancellationToken);
                }
            }

            // Leaving the loop through cancellation also reports AlreadyAvailable, so
            // RequestAccess returns without waiting.
            return SpocRequestState.AlreadyAvailable;
        }

        #endregion
    }
}
