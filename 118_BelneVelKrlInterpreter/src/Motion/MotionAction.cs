/*
 * Wraps the side effect of a statement, either a plain delegate or an async delegate told which
 * run it executes in, and tracks its lifecycle in a State guarded by syncObj. Each entry point
 * checks and changes State under the lock before running the delegate, so a later call finds the
 * action no longer Planned and returns. Discard only affects Planned actions. In the main run, an
 * action is Active while it runs. If it is cancelled, it goes back to Planned so it can run again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
    internal class MotionAction : IMotionAction
    {
        [CanBeNull] private readonly Func<MotionActionExecuteMode, CancellationToken, Task> asyncAction;
        [CanBeNull] private readonly Action action;
        [NotNull] private readonly object syncObj;

        public MotionAction([NotNull] IKrlNode statement, Func<MotionActionExecuteMode, CancellationToken, Task> asyncAction)
        {
            this.asyncAction = asyncAction;
            Statement = statement;
            State = MotionActionState.Planned;
            syncObj = new object();
        }

        public MotionAction([NotNull] IKrlNode statement, Action action)
        {
            this.action = action;
            Statement = statement;
            State = MotionActionState.Planned;
            syncObj = new object();
        }

        [NotNull]
        public IKrlNode Statement { get; }

        public MotionActionState State { get;  private set; }

        public void Discard()
        {
            lock (syncObj)
            {
                if (State != MotionActionState.Planned)
                {
                    return;
                }
                State = MotionActionState.Discarded;
            }
        }

        public bool IsAsyncAction => asyncAction != null;

        public void ExecuteInAdvanceRun(CancellationToken cancellationToken)
        {
            lock (syncObj)
            {
                if (State != MotionActionState.Planned)
                {
                    return;
                }
                State = MotionActionState.Executed;
            }

            if (action != null)
            {
                action();
            }
            else
            {
                // Blocks the calling thread until the async delegate, run in AdvanceRun mode,
                // completes.
                asyncAction(MotionActionExecuteMode.AdvanceRun, cancellationToken).GetAwaiter().GetResult();
            }
        }

        public async Task ExecuteAsync(CancellationToken cancellationToken)
        {
            lock (syncObj)
            {
                if (State == MotionActionState.Discarded || State == MotionActionState.Executed)
                {
                    return;
                }
                // Active keeps the action in MainRunMotionActions' queue, which prunes only states
                // other than Planned and Active.
                State = MotionActionState.Active;
            }

            try
            {
                if (action != null)
                {
                    action();
                }
                else
                {
                    await asyncAction(MotionActionExecuteMode.MainRun, cancellationToken).ConfigureAwait(false);
                }

                lock (syncObj)
                {
                    State = MotionActionState.Executed;
                }
            }
            catch (TaskCanceledException)
            {
                lock (syncObj)
                {
                    // Back to Planned so the action can be retried; the exception is rethrown only
                    // if this method's token is cancelled, otherwise the method returns normally
                    // with the state Planned.
                    State = MotionActionState.Planned;
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                lock (syncObj)
                {
                    State = MotionActionState.Planned;
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        public void ExecuteSynchron()
        {
            // Async actions must go through ExecuteAsync or ExecuteInAdvanceRun.
            if (IsAsyncAction)
            {
                throw new InvalidOperationException("Async action can not be executed synchronous.");
            }

            lock (syncObj)
            {
                if (State != MotionActionState.Planned)
                {
                    return;
                }
                // The state is set before invoking, so a throwing delegate still leaves the action
                // Executed.
                State = MotionActionState.Executed;
            }

            action?.Invoke();
        }
    }
}
