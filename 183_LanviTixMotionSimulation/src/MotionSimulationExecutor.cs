/*
 * Runs motion simulations of programs one at a time on thread-pool threads and reports each
 * outcome to a run handler. RunAsync resolves a plain program to its managed form, then queues
 * work that waits briefly, takes the single-slot semaphore, publishes the handler as
 * ActiveHandler, builds and executes a MotionSimulationRun and wraps the outcome in a
 * MotionSimulationRunResult. Cancellation, motion errors and other exceptions all become results
 * instead of faulted tasks. The finally block clears the active handler, releases the semaphore,
 * calls OnComplete and disposes the run. As a shared part, one instance and one semaphore serve
 * every importer.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Landalia.Logging;
using LanviTix.MadaService;
using LanviTix.MotionSimulationInterface;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;

using TelveVo.Create3D;

namespace LanviTix.MotionSimulation
{
    [Export(typeof(IMotionSimulationExecutor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MotionSimulationExecutor : IMotionSimulationExecutor, IDisposable
    {
        private readonly IApplication application;
        private readonly IAdditionalMachineInfoProvider machineInfoProvider;
        private readonly IMadaServiceManager madaService;
        private readonly IMessageService messageService;
        private readonly IProgramManagerProvider programManagerProvider;
        /// <summary>
        /// Holds a single permit, so at most one run executes at a time across all callers of this
        /// shared instance.
        /// </summary>
        private readonly SemaphoreSlim semaphore;
        private readonly ISimulationControl simulationControl;
        /// <summary>
        /// Supplies the #n tags that tie together the log lines of one call.
        /// </summary>
        private int callCounter;
        private bool disposed;
        private static readonly ILogger Logger = LoggerFactory.GetLogger<MotionSimulationExecutor>();

        [ImportingConstructor]
        public MotionSimulationExecutor(
            [Import] IApplication application,
            [Import] IProgramManagerProvider programManagerProvider,
            [Import] IMessageService messageService,
            [Import] IAdditionalMachineInfoProvider machineInfoProvider,
            [Import] ISimulationControl simulationControl,
            [Import] IMadaServiceManager madaService)
        {
            // The first three checks pass the interface's type name, not the parameter name, to
            // the exception.
            this.application = application
                               ?? throw new ArgumentNullException($"{typeof(IApplication)}");

            this.programManagerProvider = programManagerProvider
                                          ?? throw new ArgumentNullException($"{typeof(IProgramManagerProvider)}");

            this.messageService = messageService
                                  ?? throw new ArgumentNullException($"{typeof(IMessageService)}");

            this.machineInfoProvider = machineInfoProvider ??
                                       throw new ArgumentNullException(nameof(machineInfoProvider));
            this.simulationControl = simulationControl ??
                                     throw new ArgumentNullException(nameof(simulationControl));

            this.madaService = madaService ?? throw new ArgumentNullException(nameof(madaService));

            semaphore = new SemaphoreSlim(1, 1);
            callCounter = 0;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set while a run holds the semaphore and null otherwise; ActiveHandlerChanged is raised
        /// on both transitions.
        /// </summary>
        public IMotionSimulationRunHandler ActiveHandler { get; private set; }
        public event EventHandler ActiveHandlerChanged;

        public Task RunAsync(IProgram program, IMotionSimulationRunHandler handler, CancellationToken cancellationToken)
        {
            // Programs without a managed counterpart throw synchronously, before any task is
            // created.
            var managedProgram = programManagerProvider.GetManagedProgram(program);

            if (managedProgram == null)
                throw new InvalidOperationException(
                    "Specified program " + program.Name +
                    " is not controlled by a KRL executor.");

            return RunAsync(managedProgram, handler, cancellationToken);
        }

        public Task RunAsync(IManagedProgram program, IMotionSimulationRunHandler handler,
            CancellationToken cancellationToken)
        {
            // Both the label and the call tag are computed on the caller's thread before the work
            // is queued, so each call gets a new tag even if it never runs.
            var programInfo = program.IsHidden ? $"{program.Name} (Hidden)" : program.Name;
            var caller = GetCallInfo();

            // Not allow to run simulation for multiple target - this job will block single thread only.

            return Task.Run(
                () =>
                {
                    // Task.Run gets CancellationToken.None, so the body always starts and the
                    // handler always receives OnComplete, even when the caller's token is already
                    // cancelled.
                    var prepStopwatch = Stopwatch.StartNew();
                    var semaphoreEntered = false;
                    MotionSimulationRun run = null;
                    MotionSimulationRunResult runResult = null;

                    try
                    {
                        // Every run first waits 500 ms; cancelling during this wait or the
                        // semaphore wait throws OperationCanceledException while run is still
                        // null, which is reported as CancelledByUser.
                        Task.Delay(500, cancellationToken).Wait(cancellationToken);

                        Logger.Debug($"Motion simulation run {caller} started for program {programInfo}.");

                        semaphore.Wait(cancellationToken);
                        // The flag is set only after the wait succeeds, so finally releases only a
                        // permit this call actually holds.
                        semaphoreEntered = true;

                        SetActiveHandler(caller, handler);

                        Logger.Debug($"Motion simulation run {caller} activated.");

                        // The run gets the same token, so cancellation during execution also lands
                        // in the OperationCanceledException branch, where the run's flags give the
                        // reason.
                        run = MotionSimulationRun.Create(application, machineInfoProvider, simulationControl, program, messageService, cancellationToken, madaService);
                        run.Execute(handler, cancellationToken);

                        runResult = new MotionSimulationRunResult(run);
                    }
                    catch (OperationCanceledException ex)
                    {
                        var cancelStatus = GetCancelStatus(run);

                        Logger.Debug($"Motion simulation run {caller} cancelled. Reason={cancelStatus}");

                        // Cancellation becomes a result and is not rethrown, so the returned task
                        // completes normally.
                        runResult = new MotionSimulationRunResult(run, cancelStatus, ex);
                    }
                    catch (ProgrammingCore.Execution.MotionException ex)
                    {
                        Logger.Debug($"Motion simulation run {caller} failed with motion error. {ex.Message}");

                        runResult = new MotionSimulationRunResult(run, SimulationRunStatus.Failed, ex);
                    }
                    catch (Exception ex)
                    {
                        Logger.Debug($"Motion simulation run {caller} failed.", ex);
                        runResult = new MotionSimulationRunResult(run, SimulationRunStatus.Failed, ex);
                    }
                    finally
                    {
                        if (semaphoreEntered)
                        {
                            ClearActiveHandler(caller);
                            semaphore.Release();
                        }

                        // Runs on every path after the permit is released, so the next queued run
                        // may already start while the handler processes this result.
                        handler.OnComplete(runResult);

                        // dispose data collected during simulation
                        run?.Dispose();

                        prepStopwatch.Stop();
                        Logger.Debug($"Motion simulation run {caller} closed after {prepStopwatch.Elapsed.TotalMilliseconds:0} ms.");
                    }
                },
                CancellationToken.None);
        }

        /// <summary>
        /// Checks the run's flags in a fixed order: stop call, program change, simulation start,
        /// timeout. When there is no run yet, or no flag is set, the cancellation is attributed to
        /// the user.
        /// </summary>
        private static SimulationRunStatus GetCancelStatus(MotionSimulationRun run)
        {
            if (run != null)
            {
                if (run.CancelledByStopCall)
                    return SimulationRunStatus.CancelledByStopCall;
                if (run.CancelledByProgramChanged)
                    return SimulationRunStatus.CancelledByProgramChanged;
                if (run.CancelledBySimulationStart)
                    return SimulationRunStatus.CancelledBySimulationStart;
                if (run.CancelledByTimeout)
                    return SimulationRunStatus.CancelledByTimeout;
            }

            return SimulationRunStatus.CancelledByUser;
        }

        /// <summary>
        /// Subscriber exceptions are logged and swallowed, so a throwing listener does not abort
        /// the run.
        /// </summary>
        private void SetActiveHandler(string caller, IMotionSimulationRunHandler handler)
        {
            ActiveHandler = handler;

            try
            {
                ActiveHandlerChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to set active handler for caller {caller}.", ex);
            }
        }

        private void ClearActiveHandler(string caller)
        {
            // No event is raised when nothing was active, so listeners see one change per
            // transition.
            if (ActiveHandler == null)
                return;

            ActiveHandler = null;

            try
            {
                ActiveHandlerChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to clear active handler for caller {caller}.", ex);
            }
        }

        private string GetCallInfo() => $"#{GetCallCounter()}";

        /// <summary>
        /// Resets to 0 once the counter exceeds int.MaxValue - 10000 (2147473647), keeping
        /// Interlocked.Increment away from overflow; the next tag after a reset is #1.
        /// </summary>
        private int GetCallCounter()
        {
            if (callCounter > int.MaxValue - 10000)
                callCounter = 0;

            return Interlocked.Increment(ref callCounter);
        }

        /// <summary>
        /// Only the semaphore needs disposing; disposed is set even when disposing is false, and
        /// later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                semaphore.Dispose();
            }

            disposed = true;
        }
    }
}
