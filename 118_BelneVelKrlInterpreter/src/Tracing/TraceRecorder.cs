/*
 * Turns interpreter activity into trace entries for an ITraceDataCollector by listening to the
 * debug call stack, the motion queue, wait changes and timer changes. Each call-stack step gets an
 * ActiveRecord whose entry goes to the collector when it is created, and again with its measured
 * time when the step is executed or popped. Motion targets queued by a step are tracked by target
 * id in an ActiveMotionStore until they are reached or discarded. Triggers, braking and robot
 * stops update them in between. Stop or Dispose unsubscribes every handler and clears all state.
 */
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.KrlInterpreter.Tracing.Recording;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlInterpreter.Tracing
{
    public class TraceRecorder : IDisposable
    {
        /// <summary>
        /// Reset records from finished steps, which CreateRecord reuses before allocating new ones.
        /// </summary>
        private readonly Stack<ActiveRecord> activeRecordPool = new Stack<ActiveRecord>(5);
        /// <summary>
        /// Records of steps not yet published, keyed by step number.
        /// </summary>
        private readonly Dictionary<long, ActiveRecord> activeRecords = new Dictionary<long, ActiveRecord>(4);
        private readonly ActiveMotionStore activeMotionStore = new ActiveMotionStore();

        private bool disposed;

        public TraceRecorder(IKrlInterpreter interpreter, ITraceDataCollector traceDataCollector)
        {
            this.Interpreter = interpreter ?? throw new ArgumentNullException(nameof(interpreter));
            // Recording has to begin while the interpreter is still Initialized; any other state
            // makes the constructor throw.
            if (this.Interpreter.State != InterpreterExecutionState.Initialized)
            {
                throw new InvalidOperationException(
                    $"Invalid interpreter state {this.Interpreter.State}. Expected {nameof(InterpreterExecutionState.Initialized)}.");
            }

            this.TraceDataCollector = traceDataCollector ?? throw new ArgumentNullException(nameof(traceDataCollector));
            this.CallStack = this.Interpreter.DebugCallStack;
            this.MotionQueue = this.Interpreter.MotionQueue;
            this.Timers = this.Interpreter.Timers;
            // Replays every frame already on the call stack except the last one as a push so each
            // gets a record. It then handles the current step as a change. All of this happens
            // before the handlers are subscribed.
            for (var index = 0; index < this.CallStack.Count - 1; index++)
            {
                this.PushStep(this.CallStack[index]);
            }

            this.ChangedStep(this.CallStack.CurrentStep);

            this.CallStack.Changed += this.OnCallStackChanged;
            this.CallStack.MotionStepChanged += this.OnCallStackMotionStepChanged;

            this.MotionQueue.TargetReached += this.OnMotionTargetReached;
            this.MotionQueue.TargetAdded += this.OnMotionTargetAdded;
            this.MotionQueue.TargetDiscarded += this.OnMotionTargetDiscarded;
            this.MotionQueue.IsRobotStoppedChanged += this.OnIsRobotStoppedChanged;
            this.MotionQueue.StartBraking += this.OnStartBraking;
            this.MotionQueue.BeforeTriggerAssignment += this.OnMotionTriggerAssignment;
            this.MotionQueue.BeforeTriggerCall += this.OnMotionTriggerCall;

            this.Interpreter.CurrentWaitChanged += this.OnCurrentWaitChanged;

            this.Timers.TimerChanged += this.OnTimerChanged;
        }

        public IKrlInterpreter Interpreter { get; }

        public ITraceDataCollector TraceDataCollector { get; }

        private IMotionQueue MotionQueue { get; }

        private ITimers Timers { get; }

        private IDebugCallStack CallStack { get; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Stop()
        {
            this.CallStack.Changed -= this.OnCallStackChanged;
            this.CallStack.MotionStepChanged -= this.OnCallStackMotionStepChanged;

            this.MotionQueue.TargetReached -= this.OnMotionTargetReached;
            this.MotionQueue.TargetAdded -= this.OnMotionTargetAdded;
            this.MotionQueue.TargetDiscarded -= this.OnMotionTargetDiscarded;
            this.MotionQueue.IsRobotStoppedChanged -= this.OnIsRobotStoppedChanged;
            this.MotionQueue.StartBraking -= this.OnStartBraking;
            this.MotionQueue.BeforeTriggerAssignment -= this.OnMotionTriggerAssignment;
            this.MotionQueue.BeforeTriggerCall -= this.OnMotionTriggerCall;

            this.Interpreter.CurrentWaitChanged -= this.OnCurrentWaitChanged;

            this.Timers.TimerChanged -= this.OnTimerChanged;

            // Pooled, pending and motion records are dropped without being published.
            this.activeRecordPool.Clear();
            this.activeRecords.Clear();
            this.activeMotionStore.Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Stop runs only on the first Dispose with disposing true; a call with disposing false
            // only sets the flag.
            if (!this.disposed && disposing)
            {
                this.Stop();
            }

            this.disposed = true;
        }

        private static bool IsTimerStopStatement(ActiveRecord currentRecord)
        {
            var statement = currentRecord?.Entry?.Statement as IKrlAssignment;
            if (statement == null)
            {
                return false;
            }

            // Matches assignments to $TIMER_STOP or $TIMER, ignoring case.
            return "$TIMER_STOP".Equals(statement.Identifier?.Name, StringComparison.InvariantCultureIgnoreCase) ||
                   "$TIMER".Equals(statement.Identifier?.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        private void OnTimerChanged(object sender, TimerEventArgs e)
        {
            // A timer change is traced only when the current step has a pending record and its
            // statement is such an assignment.
            if (!this.TryGetActiveRecord(this.CallStack.CurrentStep, out var currentRecord))
            {
                return;
            }

            if (!IsTimerStopStatement(currentRecord))
            {
                return;
            }

            var timerEntry = new TimerTraceEntry(e.Action, e.Index, e.Value, e.IsTimerRunning);
            currentRecord.Entry.SetTimer(timerEntry);
            this.TraceDataCollector.TimerUpdate(currentRecord.Entry, timerEntry);
        }

        private void OnCurrentWaitChanged(object sender, WaitChangedEventArgs e)
        {
            if (!this.TryGetActiveRecord(this.CallStack.CurrentStep, out var currentRecord))
            {
                return;
            }

            if (e.NewWait != null)
            {
                // This flag makes StopAndPublish send WaitDeactivate when the step is finished.
                currentRecord.IsActiveWait = true;
                this.TraceDataCollector.WaitActivate(currentRecord.Entry, e.NewWait.WaitType);
            }

            // Also called for a null wait; SendCalculatedWaitSec returns early for it.
            this.SendCalculatedWaitSec(e.NewWait, currentRecord);
        }

        private void OnMotionTargetAdded(object sender, MotionQueueTargetEventArgs e)
        {
            // The target is linked to the record of the step that queued it, so targets from steps
            // without a pending record are not traced.
            if (!this.activeRecords.TryGetValue(e.Target.StepNumber, out var traceRecord))
            {
                return;
            }

            var entry = new MotionTraceEntry(e.Target.Statement);
            traceRecord.Entry.AddMotionTrace(entry);

            // Registering by target id lets later reached, discarded and trigger events find this
            // entry.
            this.activeMotionStore.Add(new ActiveMotion(e.Target.Id, traceRecord.Entry, entry));
            this.TraceDataCollector.MotionAdd(traceRecord.Entry, entry);
        }

        private void OnMotionTargetDiscarded(object sender, MotionQueueTargetEventArgs e)
        {
            if (!this.activeMotionStore.TryGet(e.Target.Id, out var activeMotion))
            {
                return;
            }

            // This removes the motion only from the active lookup; the store's recent list still
            // holds it.
            this.activeMotionStore.Remove(e.Target.Id);

            activeMotion.Entry.RemoveMotionTrace(activeMotion.MotionEntry);
            this.TraceDataCollector.MotionDiscard(activeMotion.Entry, activeMotion.MotionEntry);
        }

        private void OnMotionTargetReached(object sender, MotionQueueTargetReachedEventArgs e)
        {
            if (!this.activeMotionStore.TryGet(e.Target.Id, out var activeMotion))
            {
                return;
            }

            this.activeMotionStore.Remove(e.Target.Id);

            // The duration comes from the queue's event, and Executed marks the motion as
            // finished.
            activeMotion.MotionEntry.Duration = e.Time;
            activeMotion.MotionEntry.State = MotionState.Executed;

            this.TraceDataCollector.MotionComplete(activeMotion.Entry, activeMotion.MotionEntry);
        }

        private void OnMotionTriggerAssignment(object sender, MotionQueueTriggerEventArgs e)
        {
            this.RecordTriggerTime(e.MotionTrigger, e.Time);
        }

        private void OnMotionTriggerCall(object sender, MotionQueueTriggerEventArgs e)
        {
            this.RecordTriggerTime(e.MotionTrigger, e.Time);
        }

        private void OnStartBraking(object sender, EventArgs e)
        {
            this.SetActiveMotionState();
        }

        private void OnIsRobotStoppedChanged(object sender, EventArgs e)
        {
            this.SetActiveMotionState();
        }

        private void OnCallStackMotionStepChanged(object sender, EventArgs e)
        {
            this.SetActiveMotionState();
        }

        private void SetActiveMotionState()
        {
            // The call stack's motion step is looked up among the active motions by step number
            // and statement.
            var motionStep = this.CallStack.MotionStep;
            if (motionStep == null || !this.activeMotionStore.TryGet(motionStep.StepNumber, motionStep.Statement, out var activeMotion))
            {
                return;
            }

            // A stopped robot gives ActiveRobotStopped. A running robot that is braking also gives
            // ActiveRobotStopped. Otherwise the state is Active.
            activeMotion.MotionEntry.State = this.MotionQueue.IsRobotStopped ? MotionState.ActiveRobotStopped : MotionState.Active;
            if ((activeMotion.MotionEntry.State == MotionState.Active) && this.MotionQueue.IsBraking)
            {
                activeMotion.MotionEntry.State = MotionState.ActiveRobotStopped;
            }

            this.TraceDataCollector.MotionActivate(activeMotion.Entry, activeMotion.MotionEntry);
        }

        private void OnCallStackChanged(object sender, DebugCallStackChangedEventArgs e)
        {
            switch (e.ChangeType)
            {
                case StackChangeType.Push:
                    this.PushStep(e.Step);
                    break;
                case StackChangeType.Pop:
                    this.PopStep(e.Step, this.CallStack.CurrentStep);
                    break;
                case StackChangeType.Changed:
                    this.ChangedStep(e.Step);
                    break;
                case StackChangeType.Reset:
                    this.ResetCallStack();
                    break;
                default:
                    // Unknown change types throw instead of being ignored.
                    throw new InvalidOperationException($"Unknown change type {e.ChangeType}.");
            }
        }

        private void PushStep(IDebugStep step)
        {
            // Stops the direct-time clock of every other pending record, so a caller is not timed
            // while the pushed step runs.
            foreach (KeyValuePair<long, ActiveRecord> pair in this.activeRecords.Where(pair => !pair.Key.Equals(step.StepNumber)))
            {
                pair.Value.StopDirectInterpretation(this.Interpreter.RunningTime);
            }

            // Creates or resumes the pushed step's record; a step that is already executed is
            // published at once.
            var currentRecord = this.EnsureStartedStampRecord(step);

            if (step.IsExecuted)
            {
                this.StopAndPublish(step, currentRecord);
            }
        }

        private void PopStep(IDebugStep poppedStep, IDebugStep currentStep)
        {
            // The popped step is finished and published, and the step now on top resumes its
            // direct-time clock.
            if (this.TryGetActiveRecord(poppedStep, out var currentRecord))
            {
                this.StopAndPublish(poppedStep, currentRecord);
            }

            if (this.TryGetActiveRecord(currentStep, out currentRecord))
            {
                currentRecord.StartDirectInterpretation(this.Interpreter.RunningTime);
            }
        }

        private void ChangedStep(IDebugStep step)
        {
            var currentRecord = this.EnsureStartedStampRecord(step);

            if (step.IsExecuted)
            {
                this.StopAndPublish(step, currentRecord);
            }
        }

        private void StopAndPublish(IDebugStep step, ActiveRecord record)
        {
            // Closing the open period first makes the stamp list end with a Stop, so GetTime sums
            // only complete pairs.
            record.StopDirectInterpretation(this.Interpreter.RunningTime);

            // Removed before pooling, so later events for this step number find no record.
            this.activeRecords.Remove(step.StepNumber);

            var interpreterTimeSpan = record.GetTime();
            record.Entry.Set(interpreterTimeSpan);
            if (record.IsActiveWait)
            {
                this.TraceDataCollector.WaitDeactivate(record.Entry);
            }

            this.TraceDataCollector.Update(record.Entry, interpreterTimeSpan);
            // Reset before it goes back to the pool, so a reused record starts with no entry, no
            // stamps and no wait flag.
            record.Reset();
            this.activeRecordPool.Push(record);
        }

        private ActiveRecord EnsureStartedStampRecord(IDebugStep step)
        {
            // Only an absent step gets a new record, so the Add in CreateRecord sees no duplicate
            // step number on this path.
            if (!this.TryGetActiveRecord(step, out var record))
            {
                record = this.CreateRecord(step);
            }

            // ActiveRecord ignores a start while a period is open, so repeated Changed events do
            // not restart timing.
            record.StartDirectInterpretation(this.Interpreter.RunningTime);

            return record;
        }

        private bool TryGetActiveRecord(IDebugStep step, out ActiveRecord record)
        {
            return this.activeRecords.TryGetValue(step.StepNumber, out record);
        }

        private ActiveRecord CreateRecord(IDebugStep step)
        {
            // The current call stack count is stored with the entry, along with the step's
            // statement and function data.
            var traceEntry = new TraceEntry(step.StepNumber, this.CallStack.Count, step.Statement, step.FunctionType, step.FunctionTriggerId);
            // Takes a pooled record when one exists, otherwise allocates a new one.
            var activeRecord = this.activeRecordPool.Count > 0 ? this.activeRecordPool.Pop() : new ActiveRecord();
            activeRecord.Set(traceEntry);

            this.activeRecords.Add(step.StepNumber, activeRecord);
            // The collector gets the entry as soon as it is created, before its time is known.
            this.TraceDataCollector.Add(traceEntry);

            return activeRecord;
        }

        private void ResetCallStack()
        {
            // Pending records and motions are dropped without being published or returned to the
            // pool.
            this.activeRecords.Clear();
            this.activeMotionStore.Clear();
        }

        private void RecordTriggerTime(IMotionTrigger motionTrigger, TimeSpan time)
        {
            // Triggers with no positive time or no motion target are ignored, and so are those
            // whose target is no longer active.
            if (time <= TimeSpan.Zero || motionTrigger.MotionTarget == null)
            {
                return;
            }

            if (!this.activeMotionStore.TryGet(motionTrigger.MotionTarget.Id, out var activeMotion))
            {
                return;
            }

            // The trigger list is created on the first trigger.
            activeMotion.MotionEntry.Triggers ??= new List<MotionTriggerEntry>(2);
            var triggerEntry = new MotionTriggerEntry(motionTrigger.Id, motionTrigger.Trigger, time);
            activeMotion.MotionEntry.Triggers.Add(triggerEntry);
            this.TraceDataCollector.MotionTrigger(activeMotion.Entry, activeMotion.MotionEntry, triggerEntry);
        }

        private void SendCalculatedWaitSec(IWait wait, ActiveRecord currentRecord)
        {
            // Only waits of type WaitSec have a calculated time to report.
            if (wait == null || wait.WaitType != WaitType.WaitSec)
            {
                return;
            }

            currentRecord.Entry.SetCalculatedWaitSecTime(wait.WaitTime);

            this.TraceDataCollector.CalculatedWaitSecTimeUpdate(currentRecord.Entry, wait.WaitTime);
        }
    }
}
