/*
 * Runs a motion simulation between two position statements on a background task and reports the
 * outcome through events. Execute records the endpoints and signals a throttled subject, whose
 * subscriber ExecuteImp starts SilentExecution on a new task. SilentExecution locks the stop panel
 * on the UI thread and fills in missing endpoints from the active scope. It then listens for
 * reached statements to report progress, runs the simulation, and raises OnSweptVolume or posts an
 * error message before OnFinished. The endpoint and progress fields are shared between callers,
 * the background task and UI-thread callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.MotionSimulation;
using LanviTix.MotionSimulation.Utilities;
using LanviTix.MotionSimulationInterface;
using LanviTix.Progress;
using LanviTix.StoppingDistance.Properties;
using LanviTix.StoppingDistance.ViewModels;
using TelveVo.Create3D;
namespace LanviTix.StoppingDistance.Service
{
    public class SilentExecutor : ISilentExecutor, IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SilentExecutor>();

        /// <summary>
        /// May be null when execution starts, in which case SilentExecution fills it from the
        /// active scope.
        /// </summary>
        protected IPositionStatement positionEnd;

        protected IPositionStatement positionStart;
        /// <summary>
        /// Created on the UI thread by InitializeUi and disposed by CleanUpUi at the end of each
        /// run.
        /// </summary>
        protected IProgressReporter progress;

        private readonly IMessageService messageService;
        private readonly IMotionSimulation motionSimulation;

        private readonly Subject<EventArgs> reloadVisuSubject;
        /// <summary>
        /// SilentExecution holds this lock for the whole simulation, so Execute calls made during a
        /// run fail TryEnter and are dropped without storing their endpoints.
        /// </summary>
        private readonly object lockObject = new object();

        private IActiveScopeHelper activeScopeHelper;

        public SilentExecutor(IMotionSimulation motionSimulation, IMessageService messageService)
        {
            this.motionSimulation = motionSimulation ?? throw new ArgumentNullException(nameof(motionSimulation));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));

            reloadVisuSubject = new Subject<EventArgs>();
            // A burst of Execute calls spaced under 4 ms apart collapses into one ExecuteImp call,
            // which uses whatever endpoints were stored last.
            reloadVisuSubject.AsObservable().Throttle(TimeSpan.FromMilliseconds(4))
                .Subscribe(ExecuteImp);
        }

        public event EventHandler<EventArgs> OnFinished;

        public event EventHandler<SweptVolumeEventArgs> OnSweptVolume;

        public event EventHandler<StatementExecutedEventArgs> PositionStatementReached;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Execute(IPositionStatement positionStart, IPositionStatement positionEnd)
        {
            // Non-blocking: a busy executor ignores the request instead of waiting.
            if (!Monitor.TryEnter(lockObject))
            {
                return;
            }

            try
            {
                this.positionStart = positionStart;
                this.positionEnd = positionEnd;
                reloadVisuSubject.OnNext(EventArgs.Empty);
            }
            catch (Exception e)
            {
                Logger.Error($"Could not start silent execution {Environment.NewLine}{e}.");
            }
            finally
            {
                Monitor.Exit(lockObject);
            }
        }

        protected virtual void CleanUpUi()
        {
            // Queued without being awaited, so SilentExecution can release its lock before the
            // stop panel is unlocked and progress is disposed.
            Caliburn.Micro.Execute.OnUIThreadAsync(async () =>
            {
                var instance = LandaliaStopPanelLockCondition.Instance;
                instance.GetLockInfo().Clear();
                instance.RaiseRequerySuggested();
                (progress as IDisposable)?.Dispose();
            });
        }

        protected virtual void Dispose(bool disposing)
        {
            reloadVisuSubject?.Dispose();
        }

        /// <summary>
        /// Flattens nested scopes depth-first, keeping source order; for example, [P1, scope[P2,
        /// P3], P4] yields [P1, P2, P3, P4]. A null scope gives an empty list.
        /// </summary>
        protected IList<IPositionStatement> GetPositionStatements(IStatementScope scopeStatement)
        {
            var result = new List<IPositionStatement>();
            if (scopeStatement == null)
            {
                return result;
            }

            foreach (var statement in scopeStatement.Statements)
            {
                if (statement is IStatementScope scopeStatement2)
                {
                    result.AddRange(GetPositionStatements(scopeStatement2));
                    continue;
                }

                if (statement is IPositionStatement positionStatement)
                {
                    result.Add(positionStatement);
                }
            }

            return result;
        }

        private IList<IPositionStatement> ActiveStatements
        {
            get
            {
                // The helper is created on first use and reused, but the statement list is rebuilt
                // on every read.
                activeScopeHelper ??= new ActiveScopeHelper();
                var activeScope = activeScopeHelper.ActiveScope;
                return GetPositionStatements(activeScope);
            }
        }

        protected virtual void InitializeUi()
        {
            // Runs synchronously on the UI thread, so progress exists before the simulation starts
            // reporting.
            Caliburn.Micro.Execute.OnUIThread(() =>
            {
                IoC.Get<IApplication>()?.Simulation?.Reset();
                var instance = LandaliaStopPanelLockCondition.Instance;
                var lockInfo = instance.GetLockInfo();
                lockInfo.Clear();
                lockInfo.Add(Resources.StopPanelDisabledSimulationRunning, true);
                instance.RaiseRequerySuggested();
                progress = new ExecutorProgressReporter(WpfApplication.MainApplication.Dispatcher);
            });
        }

        protected void SilentExecution()
        {
            lock (lockObject)
            {
                InitializeUi();
                try
                {
                    // Only null endpoints are replaced, with the first and last non-null
                    // statements of the active scope.
                    positionStart ??= ActiveStatements?.FirstOrDefault(x => x != null);
                    positionEnd ??= ActiveStatements?.LastOrDefault(x => x != null);

                    // Removing before adding keeps a single subscription even if an earlier run
                    // left the handler attached.
                    motionSimulation.PositionStatementReached -= OnPositionStatementReached;
                    motionSimulation.PositionStatementReached += OnPositionStatementReached;

                    var simulationResult = motionSimulation.GetSimulationPositions(positionStart, positionEnd);
                    // Any message counts as failure; no swept volume is raised in that case.
                    if (simulationResult.Messages.Count > 0)
                    {
                        messageService.AppendMessage(
                            Resources.SimulationError + " " + string.Join("\n", simulationResult.Messages),
                            MessageLevel.Error);
                    }
                    else
                    {
                        OnSweptVolume?.Invoke(this, new SweptVolumeEventArgs(simulationResult));
                    }

                    // Raised both after an error and after success; when the simulation throws,
                    // the task continuation in ExecuteImp raises it instead.
                    OnFinished?.Invoke(this, EventArgs.Empty);
                }
                finally
                {
                    // Runs even when the simulation throws, so the handler is detached, a render
                    // is requested and the UI is released on every path.
                    RemoveMotionControllerTargetReached();
                    IoC.Get<IRenderService>()?.RequestRender();
                    CleanUpUi();
                }
            }
        }

        protected void UpdateProgressContext(IList<IPositionStatement> statements,
            IPositionStatement positionStatement)
        {
            if (statements == null)
            {
                return;
            }

            // Indices are taken in the flattened active scope; IndexOf gives -1 for a statement
            // not found there.
            double firstIndex = statements.IndexOf(positionStart);
            double lastIndex = statements.IndexOf(positionEnd);
            double currentIndex = statements.IndexOf(positionStatement);

            // Position relative to the endpoints, clamped to 0..1; with start at index 2, end at 6
            // and current at 4, (4 - 2) / (6 - 2) = 0.5.
            var progressToReport = Math.Min(Math.Max((currentIndex - firstIndex) / (lastIndex - firstIndex), 0), 1);
            // Progress is reported only when all three statements were found in the list.
            if (firstIndex >= 0 && lastIndex >= 0 && currentIndex >= 0)
            {
                progress?.Report(Resources.RunSimulation ?? "", progressToReport);
            }
        }

        private void ExecuteImp(EventArgs args)
        {
            // The continuation is attached before Start and fires only on fault, logging the
            // exception and raising OnFinished, which the throwing SilentExecution did not reach.
            var task = new Task(SilentExecution);
            task.ContinueWith(t =>
            {
                Logger.Log(LogLevel.Error, "Silent execution has error: ", t.Exception);
                OnFinished?.Invoke(this, EventArgs.Empty);
            }, TaskContinuationOptions.OnlyOnFaulted);
            task.Start();
        }

        private void OnPositionStatementReached(object sender, StatementExecutedEventArgs e)
        {
            try
            {
                // Statements that are not position statements are ignored entirely.
                if (!(e.Statement is IPositionStatement positionStatement))
                {
                    return;
                }

                PositionStatementReached?.Invoke(sender, e);
                // The active scope is re-read for each reached statement to locate it.
                UpdateProgressContext(ActiveStatements, positionStatement);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so subscriber or progress failures do not
                // propagate back into the simulation's event raise.
                Logger.Log(LogLevel.Error, "MotionController_OnTargetReached in Silent Executor has error: ", ex);
            }
        }

        private void RemoveMotionControllerTargetReached()
        {
            motionSimulation.PositionStatementReached -= OnPositionStatementReached;
        }
    }
}
