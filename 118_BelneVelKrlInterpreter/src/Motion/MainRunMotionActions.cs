/*
 * Runs the actions attached to motion blocks in the main run, in order, once their block is
 * reported complete. Add files each action under its block id; SetMotionCompleted moves that
 * block's list onto the execution queue and then triggers CheckForExecute. CheckForExecute runs
 * synchronous actions one after another while holding the lock. It starts at most one async action
 * at a time as activeTask, and that task calls CheckForExecute again when it finishes, so the
 * queue drains as a chain of tasks. Start must supply the run's cancellation token before async
 * actions are started, because each task and each wait uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace BelneVel.KrlInterpreter.Motion
{
    internal class MainRunMotionActions
    {
        private readonly KrlInterpreter krlInterpreter;

        [NotNull]
        private readonly object changeLock;
        [NotNull]
        private readonly Dictionary<int, List<MotionAction>> plannedActions;
        [NotNull, ItemNotNull]
        private readonly List<MotionAction> toExecuteActions;

        private CancellationToken currentRunCancellationToken;
        /// <summary>
        /// The running async action's task, or null when none runs; guarded by changeLock.
        /// </summary>
        private Task activeTask;

        public MainRunMotionActions(KrlInterpreter krlInterpreter)
        {
            this.krlInterpreter = krlInterpreter;
            changeLock = new object();
            plannedActions = new Dictionary<int, List<MotionAction>>();
            toExecuteActions = new List<MotionAction>();
        }

        public void Start(CancellationToken cancellationToken)
        {
            // Also resumes a queue left waiting, for example after a cancelled async action that
            // did not chain to the next one.
            currentRunCancellationToken = cancellationToken;
            CheckForExecute();
        }

        public void Reset()
        {
            lock (changeLock)
            {
                plannedActions.Clear();
                toExecuteActions.Clear();
                // Only forgets the task; a task still running keeps going and sets activeTask to
                // null again in its finally block.
                activeTask = null;
            }
        }

        public void Add(int motionBlockId, [NotNull] MotionAction motionAction)
        {
            lock (changeLock)
            {
                if (!plannedActions.TryGetValue(motionBlockId, out var actions))
                {
                    actions = new List<MotionAction>();
                    plannedActions.Add(motionBlockId, actions);
                }

                actions.Add(motionAction);
            }
        }

        public void SetMotionCompleted(int motionBlockId)
        {
            lock (changeLock)
            {
                // An unknown id, or a second completion for the same id, returns without starting
                // execution.
                if (!plannedActions.TryGetValue(motionBlockId, out var completedActions))
                {
                    return;
                }
                plannedActions.Remove(motionBlockId);
                toExecuteActions.AddRange(completedActions);
            }

            CheckForExecute();
        }

        public void WaitForCompletedMainRunActions()
        {
            Task finalTask;
            lock (changeLock)
            {
                finalTask = activeTask;
            }

            // Loops because a finishing action starts the next async action before its own task
            // ends, replacing activeTask; waiting ends only when no task is left.
            while (finalTask != null)
            {
                finalTask.Wait(currentRunCancellationToken);
                lock (changeLock)
                {
                    finalTask = activeTask;
                }
            }
        }

        private void CheckForExecute()
        {
            lock (changeLock)
            {
                // Only one async action runs at a time; its completion re-enters this method to
                // continue.
                if (activeTask != null)
                {
                    return;
                }
                if (toExecuteActions.Count == 0)
                {
                    return;
                }

                MotionAction nextAction = GetNextMotionAction();
                while (nextAction != null)
                {
                    if (nextAction.IsAsyncAction)
                    {
                        // The task's finally block needs changeLock, so it cannot clear activeTask
                        // before this assignment and the lock release here.
                        activeTask = Task.Run(async () =>
                        {
                            await ExecuteAsync(nextAction, currentRunCancellationToken).ConfigureAwait(false);
                        }, currentRunCancellationToken);
                        return;
                    }
                    // Synchron action then wait for complete and dot check for next
                    if (!ExecuteSynchron(nextAction))
                    {
                        // A failed synchronous action stops the drain; the error is already
                        // reported to the interpreter.
                        return;
                    }
                    nextAction = GetNextMotionAction();
                }
            }
        }

        private bool ExecuteSynchron([NotNull] MotionAction action)
        {
            try
            {
                action.ExecuteSynchron();
                return true;
            }
            catch (Exception exception)
            {
                krlInterpreter.SetMotionError(exception);
                return false;
            }
        }

        [NotNull]
        private async Task ExecuteAsync([NotNull] MotionAction motionAction, CancellationToken cancellationToken)
        {
            var completed = false;
            try
            {
                await motionAction.ExecuteAsync(cancellationToken).ConfigureAwait(false);
                // The next check runs after finally below, because activeTask is only cleared
                // there and an earlier call would see it still set and return.
                completed = true;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                krlInterpreter.SetMotionError(exception);
            }
            finally
            {
                lock (changeLock)
                {
                    activeTask = null;
                }
            }

            // After cancellation or an error nothing further starts here, so remaining actions
            // wait for a later Start or SetMotionCompleted.
            if (completed)
            {
                CheckForExecute();
            }
        }

        [CanBeNull]
        private MotionAction GetNextMotionAction()
        {
            lock (changeLock)
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited; Executed and
                // Discarded actions are dropped.
                for (var i = toExecuteActions.Count - 1; i >= 0; i--)
                {
                    if (toExecuteActions[i].State != MotionActionState.Planned &&
                        toExecuteActions[i].State != MotionActionState.Active)
                    {
                        toExecuteActions.RemoveAt(i);
                    }
                }

                // The head may be an Active action, which ExecuteAsync accepts again.
                return toExecuteActions.FirstOrDefault();
            }
        }
    }
}
