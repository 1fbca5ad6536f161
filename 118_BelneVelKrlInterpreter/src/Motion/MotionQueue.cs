/*
 * Keeps the queue of motion blocks, their targets and their triggers between the interpreter that
 * registers motions and the motion execution that reports progress. Finished or discarded
 * registrations arrive through OnMotionRegistrationCompleted and OnDiscardMotionRegistration,
 * while the execution's TargetReached and EventsOccurred callbacks remove reached targets and
 * fired triggers and run them. State lives in private lists guarded by listsLock, and Blocks,
 * Targets and Triggers expose array copies refreshed after each change. In interrupt mode a single
 * interrupt block stands in as current while the default queue is kept for ResumeDefaultMotion.
 * After the current block or target changes, it is pushed to the main-run variables, the function
 * generators and the debug call stack before Changed is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Motion.FunctionGenerators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Motion
{
	internal class MotionQueue : IMutableMotionQueue, IMotionQueue, IDisposable
	{
		public event EventHandler IsRobotStoppedChanged;

		public event EventHandler<MotionQueueChangedEventArgs> Changed;

		public event EventHandler<MotionQueueTriggerChangedEventArgs> TriggersChanged;

		public event EventHandler<MotionQueueTriggerEventArgs> BeforeTriggerAssignment;

		public event EventHandler<MotionQueueTriggerEventArgs> AfterTriggerAssignment;

		public event EventHandler<MotionQueueTriggerEventArgs> BeforeTriggerCall;

		public event EventHandler<MotionQueueTriggerEventArgs> AfterTriggerCall;

		public event EventHandler<MotionQueueTargetReachedEventArgs> TargetReached;

		public event EventHandler<MotionQueueTargetEventArgs> TargetAdded;

		public event EventHandler<MotionQueueTargetEventArgs> TargetDiscarded;

		public event EventHandler QueueReset;

		public event EventHandler StartBraking;

		public event EventHandler BrakeCompleted;

		private readonly IMotionExecution motionExecution;

		private readonly IMotionFeatureStopRobot motionStopRobotFeature;

		private readonly DebugCallStack debugCallStack;

		private readonly KrlInterpreter krlInterpreter;

		/// <summary>
		/// Guards the three mutable lists and the current and interrupt pointers; the public array
		/// properties are replaced only while it is held.
		/// </summary>
		private readonly object listsLock;

		/// <summary>
		/// Working lists mutated in place; readers get the Blocks, Targets and Triggers arrays
		/// instead, built with ToArray, so a copy already handed out does not change under them.
		/// </summary>
		private readonly List<MotionBlock> blocks;

		private readonly List<MotionTarget> targets;

		private readonly List<MotionTrigger> triggers;

		private readonly IMemoryScope globalMemoryScope;

		/// <summary>
		/// Null unless the interpreter type is Robot, like functionGeneratorHandler, so every use
		/// goes through the null-conditional operator.
		/// </summary>
		private readonly MainRunVariablesHandler mainRunVariablesHandler;

		private readonly FunctionGeneratorHandler functionGeneratorHandler;

		private int nextBlockId;

		private int nextCommandId;

		private bool disposed;

		public MotionQueue(KrlInterpreter krlInterpreter, IMotionExecution motionExecution, DebugCallStack debugCallStack, IMemoryManager memoryManager)
		{
			this.krlInterpreter = krlInterpreter ?? throw new ArgumentNullException(nameof(krlInterpreter));
			this.motionExecution = motionExecution ?? throw new ArgumentNullException(nameof(motionExecution));
			// Optional feature: when the execution does not implement it, IsRobotStopped reads
			// false and no stop events are forwarded.
			motionStopRobotFeature = motionExecution as IMotionFeatureStopRobot;
			this.debugCallStack = debugCallStack;
			globalMemoryScope = memoryManager.GetGlobalScope();
			mainRunVariablesHandler = krlInterpreter.InterpreterType == InterpreterType.Robot ? new MainRunVariablesHandler(globalMemoryScope) : null;
			MainRunActions = new MainRunMotionActions(krlInterpreter);
			functionGeneratorHandler = krlInterpreter.InterpreterType == InterpreterType.Robot ? new FunctionGeneratorHandler(globalMemoryScope, motionExecution) : null;

			// Undone in Dispose(bool); TargetReached drives target removal and EventsOccurred
			// drives trigger execution.
			this.motionExecution.EventsOccurred += OnMotionEventsOccurred;
			this.motionExecution.MessagesOccurred += OnMotionMessagesOccurred;
			this.motionExecution.TargetReached += OnMotionTargetReached;
			this.motionExecution.ErrorsOccurred += OnErrorsOccurred;
			if (motionStopRobotFeature != null)
			{
				motionStopRobotFeature.IsRobotStoppedChanged += OnIsRobotStoppedChanged;
			}

			Wait = new MotionWait(this, MainRunActions, motionExecution as IMotionFeatureAdvanceRunHandling, krlInterpreter.ActivateMotionWait, krlInterpreter.DeactivateMotionWait);

			listsLock = new object();
			blocks = new List<MotionBlock>();
			Blocks = Array.Empty<MotionBlock>();
			targets = new List<MotionTarget>();
			Targets = Array.Empty<IMotionTarget>();
			triggers = new List<MotionTrigger>();
			Triggers = Array.Empty<IMotionTrigger>();
			MotionMode = MotionMode.DefaultMotion;
			CurrentBlock = null;
			CurrentTarget = null;
			// Pushes the empty starting state to the main-run variables, the function generators
			// and the debug call stack.
			mainRunVariablesHandler?.SetBlock(null);
			functionGeneratorHandler?.SetBlock(null);
			debugCallStack.SetMotion(null);
			nextBlockId = 999;
			nextCommandId = 0;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public bool IsRobotStopped => motionStopRobotFeature?.IsRobotStopped ?? false;

		public bool IsBraking { get; private set; }

		public MotionMode MotionMode { get; private set; }

		public IMotionWait Wait { get; }

		public IMotionBlock CurrentBlock { get; private set; }

		public IMotionTarget CurrentTarget { get; private set; }

		public IMotionBlock InterruptBlock { get; private set; }

		public IMotionTarget InterruptTarget { get; private set; }

		public IReadOnlyList<IMotionBlock> Blocks { get; private set; }

		public IReadOnlyList<IMotionTarget> Targets { get; private set; }

		public IReadOnlyList<IMotionTrigger> Triggers { get; private set; }

		public IMotionSync NextMotionSync { get; set; }

		/// <summary>
		/// Writes $AXIS_INT and $POS_INT, each only if that variable is declared in the global
		/// scope; the positions come from $AXIS_ACT and $POS_ACT when readable, otherwise from the
		/// motion execution.
		/// </summary>
		public void StartInterrupt()
		{
			if (globalMemoryScope.Contains("$AXIS_INT"))
			{
				globalMemoryScope.SetValue("$AXIS_INT", GetCurrentJointPositions(), Requesters.System);
			}
			if (globalMemoryScope.Contains("$POS_INT"))
			{
				globalMemoryScope.SetValue("$POS_INT", GetCurrentCartesianPosition(), Requesters.System);
			}
		}

		/// <summary>
		/// Only sets the braking flag and raises StartBraking; the queue pointers are cleared when
		/// SetInterruptBrakeCompleted follows.
		/// </summary>
		public void SetInterruptBrakeStart()
		{
			lock (listsLock)
			{
				IsBraking = true;
			}
			StartBraking?.Invoke(this, EventArgs.Empty);
		}

		public void SetInterruptBrakeCompleted()
		{
			lock (listsLock)
			{
				IsBraking = false;

				// A nested interrupt arrives with MotionMode already InterruptMotion, so the
				// return position stays the one saved at the first interrupt.
				if (MotionMode != MotionMode.InterruptMotion)
				{
					// If this is the first interrupt -> save current position as $AXIS_RET and $POS_RET
					globalMemoryScope.SetValue("$AXIS_RET", GetCurrentJointPositions(), Requesters.System);
					globalMemoryScope.SetValue("$POS_RET", GetCurrentCartesianPosition(), Requesters.System);
				}

				MotionMode = MotionMode.InterruptMotion;

				// The default blocks and targets lists are kept; only the pointers are cleared
				// until an interrupt motion registers.
				CurrentBlock = null;
				CurrentTarget = null;
				InterruptBlock = null;
				InterruptTarget = null;
			}
			// The handlers and events run after the lock is released, so subscribers never run
			// while it is held.
			mainRunVariablesHandler?.SetBlock(CurrentBlock);
			functionGeneratorHandler?.SetBlock(CurrentBlock);
			debugCallStack.SetMotion(CurrentTarget);

			BrakeCompleted?.Invoke(this, EventArgs.Empty);
			Changed?.Invoke(this, new MotionQueueChangedEventArgs());
		}

		/// <summary>
		/// Points current back at the head of the kept queue, or at null if the queue emptied
		/// meanwhile.
		/// </summary>
		public void ResumeDefaultMotion()
		{
			lock (listsLock)
			{
				MotionMode = MotionMode.DefaultMotion;

				CurrentBlock = Blocks.FirstOrDefault();
				CurrentTarget = Targets.FirstOrDefault();
				InterruptBlock = null;
				InterruptTarget = null;
			}
			mainRunVariablesHandler?.SetBlock(CurrentBlock);
			functionGeneratorHandler?.SetBlock(CurrentBlock);
			debugCallStack.SetMotion(CurrentTarget);
			Changed?.Invoke(this, new MotionQueueChangedEventArgs());
		}

		/// <summary>
		/// Drops all blocks, targets and triggers and resets the main-run actions, but leaves
		/// MotionMode as it is.
		/// </summary>
		public void Reset()
		{
			lock (listsLock)
			{
				blocks.Clear();
				Blocks = Array.Empty<MotionBlock>();
				targets.Clear();
				Targets = Array.Empty<IMotionTarget>();
				CurrentBlock = null;
				CurrentTarget = null;
				InterruptBlock = null;
				InterruptTarget = null;
				triggers.Clear();
				Triggers = Array.Empty<IMotionTrigger>();
			}
			QueueReset?.Invoke(this, EventArgs.Empty);
			mainRunVariablesHandler?.Reset();
			MainRunActions.Reset();
			functionGeneratorHandler?.Reset();
			mainRunVariablesHandler?.SetBlock(CurrentBlock);
			functionGeneratorHandler?.SetBlock(CurrentBlock);
			debugCallStack.SetMotion(CurrentTarget);
			Changed?.Invoke(this, new MotionQueueChangedEventArgs());
			TriggersChanged?.Invoke(this, new MotionQueueTriggerChangedEventArgs());
		}

		public IMotionRegistration BeginMotionRegistration(IKrlNode statement, MotionBlockType type)
		{
			// Only Motion registrations capture main-run variable and function generator values;
			// every other type gets an empty snapshot.
			MemorySnapshot snapshot = new MemorySnapshot();
			if (type == MotionBlockType.Motion)
			{
				mainRunVariablesHandler?.StoreSnapshotValues(snapshot);
				functionGeneratorHandler?.StoreSnapshotValues(snapshot);
			}

			return new MotionRegistration(this, statement, type, snapshot);
		}

		public IMotionAction RegisterMotionAction(IKrlNode statement, Action action)
		{
			MotionAction motionAction = new MotionAction(statement, action);
			return RegisterMotionAction(motionAction, CancellationToken.None);
		}

		/// <summary>
		/// Wraps the synchronous action in a delegate that returns a completed task, so both
		/// overloads end in the same registration path.
		/// </summary>
		public IMotionAction RegisterAsyncMotionAction(IKrlNode statement, CancellationToken cancellationToken, Action<MotionActionExecuteMode, CancellationToken> action)
		{
			Func<MotionActionExecuteMode, CancellationToken, Task> actionTask = delegate(MotionActionExecuteMode m, CancellationToken e)
			{
				action(m, e);
				return Task.CompletedTask;
			};

			return RegisterAsyncMotionAction(statement, cancellationToken, actionTask);
		}

		public IMotionAction RegisterAsyncMotionAction(IKrlNode statement, CancellationToken cancellationToken, Func<MotionActionExecuteMode, CancellationToken, Task> action)
		{
			MotionAction motionAction = new MotionAction(statement, action);
			return RegisterMotionAction(motionAction, cancellationToken);
		}

		public MainRunMotionActions MainRunActions { get; }

		/// <summary>
		/// With an active block (the newest queued block in default mode, the interrupt block in
		/// interrupt mode) the action is stored in MainRunActions under that block's id; with none
		/// it runs at once in the advance run, outside the lock.
		/// </summary>
		private IMotionAction RegisterMotionAction(MotionAction motionAction, CancellationToken cancellationToken)
		{
			bool executeMotionActionInAdvanceRun = true;
			lock (listsLock)
			{
				IMotionBlock activeBlock = MotionMode == MotionMode.DefaultMotion ? Blocks?.LastOrDefault() : InterruptBlock;

				if (activeBlock != null)
				{
					MainRunActions.Add(activeBlock.Id, motionAction);
					executeMotionActionInAdvanceRun = false;
				}
			}

			if (executeMotionActionInAdvanceRun)
			{
				motionAction.ExecuteInAdvanceRun(cancellationToken);
			}
			return motionAction;
		}

		/// <summary>
		/// Triggers are added in either mode; targets are appended to the queue in default mode,
		/// while in interrupt mode the block replaces the single interrupt block and becomes
		/// current.
		/// </summary>
		internal void OnMotionRegistrationCompleted(MotionBlock motionBlock)
		{
			lock (listsLock)
			{
				if (motionBlock.Triggers.Count > 0)
				{
					triggers.AddRange(motionBlock.Triggers);
					Triggers = triggers.ToArray();
				}
				// A block without targets leaves its triggers without a target until a later block
				// with targets arrives.
				if (motionBlock.Targets.Count > 0)
				{
					if (MotionMode == MotionMode.DefaultMotion)
					{
						blocks.Add(motionBlock);
						Blocks = blocks.ToArray();
						targets.AddRange(motionBlock.Targets);
						Targets = targets.ToArray();
						// Current stays at the queue head, not the new block: with blocks 1000 and
						// 1001 queued, adding 1002 keeps 1000 current.
						CurrentBlock = Blocks.FirstOrDefault();
						CurrentTarget = Targets.FirstOrDefault();
						InterruptBlock = null;
						InterruptTarget = null;
					}
					else
					{
						InterruptBlock = motionBlock;
						InterruptTarget = InterruptBlock.Targets.FirstOrDefault();

						CurrentTarget = InterruptTarget;
						CurrentBlock = InterruptBlock;
					}

					// Every trigger without a target gets the first target of this block.
					AssignTargetToUnassignedTriggers(motionBlock.Targets.FirstOrDefault());
				}
			}
			// TargetAdded is raised once for each target of the block, and not at all when the
			// block has none.
			RaiseTargetAdded(motionBlock);
			mainRunVariablesHandler?.SetBlock(CurrentBlock);
			functionGeneratorHandler?.SetBlock(CurrentBlock);
			debugCallStack.SetMotion(CurrentTarget);
			if (motionBlock.Targets.Count > 0)
			{
				Changed?.Invoke(this, new MotionQueueChangedEventArgs());
			}
			if (motionBlock.Triggers.Count > 0)
			{
				TriggersChanged?.Invoke(this, new MotionQueueTriggerChangedEventArgs());
			}
		}

		/// <summary>
		/// Removes every trigger, block and target tagged with this block's id; in interrupt mode
		/// the interrupt block is cleared whichever block is passed.
		/// </summary>
		internal void OnDiscardMotionRegistration(MotionBlock motionBlock)
		{
			lock (listsLock)
			{
				if (motionBlock.Triggers.Count > 0)
				{
					triggers.RemoveAll((MotionTrigger t) => t.Block.Id == motionBlock.Id);
					Triggers = triggers.ToArray();
				}
				if (motionBlock.Targets.Count > 0)
				{
					if (MotionMode == MotionMode.DefaultMotion)
					{
						blocks.RemoveAll((MotionBlock b) => b.Id == motionBlock.Id);
						Blocks = blocks.ToArray();
						targets.RemoveAll((MotionTarget t) => t.Block.Id == motionBlock.Id);
						Targets = targets.ToArray();

						CurrentBlock = Blocks.FirstOrDefault();
						CurrentTarget = Targets.FirstOrDefault();
						InterruptBlock = null;
						InterruptTarget = null;
					}
					else
					{
						InterruptBlock = null;
						InterruptTarget = null;
						CurrentTarget = null;
						CurrentBlock = null;
					}
				}
			}
			RaiseTargetDiscarded(motionBlock);
			mainRunVariablesHandler?.SetBlock(CurrentBlock);
			functionGeneratorHandler?.SetBlock(CurrentBlock);
			debugCallStack.SetMotion(CurrentTarget);
			if (motionBlock.Targets.Count > 0)
			{
				Changed?.Invoke(this, new MotionQueueChangedEventArgs());
			}
			if (motionBlock.Triggers.Count > 0)
			{
				TriggersChanged?.Invoke(this, new MotionQueueTriggerChangedEventArgs());
			}
		}

		/// <summary>
		/// Starting from 999, the first id returned is 1000; once the counter exceeds 999999999 it
		/// is set to 1, and the next id returned is 2.
		/// </summary>
		internal int GetNextBlockId()
		{
			if (nextBlockId > 999999999)
			{
				nextBlockId = 1;
			}

			return Interlocked.Increment(ref nextBlockId);
		}

		internal long GetStepNumber()
		{
			return debugCallStack.CurrentStep.StepNumber;
		}

		/// <summary>
		/// Same wrap as GetNextBlockId, but the counter starts at 0, so the first command id is 1.
		/// </summary>
		internal int GetNextCommandId()
		{
			if (nextCommandId > 999999999)
			{
				nextCommandId = 1;
			}

			return Interlocked.Increment(ref nextCommandId);
		}

		/// <summary>
		/// Unsubscribes from the execution so it stops calling into this queue; the disposed flag
		/// stops a second call from repeating this.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed && disposing)
			{
				motionExecution.EventsOccurred -= OnMotionEventsOccurred;
				motionExecution.MessagesOccurred -= OnMotionMessagesOccurred;
				motionExecution.TargetReached -= OnMotionTargetReached;
				motionExecution.ErrorsOccurred -= OnErrorsOccurred;
				if (motionStopRobotFeature != null)
				{
					motionStopRobotFeature.IsRobotStoppedChanged -= OnIsRobotStoppedChanged;
				}
				functionGeneratorHandler?.Dispose();
			}
			disposed = true;
		}

		private void RaiseTargetAdded(MotionBlock motionBlock)
		{
			// Reads the delegate once, so every target of the block goes to the same subscriber
			// list.
			var handler = TargetAdded;
			if (handler == null)
			{
				return;
			}

			if (motionBlock.Targets.Count > 0)
			{
                foreach (var target in motionBlock.Targets)
                {
                    handler(this, new MotionQueueTargetEventArgs(target));
                }
			}
		}

		private void RaiseTargetDiscarded(MotionBlock motionBlock)
		{
			var handler = TargetDiscarded;
			if (handler == null)
			{
				return;
			}

			if (motionBlock.Targets.Count > 0)
			{
                foreach (var target in motionBlock.Targets)
                {
                    handler(this, new MotionQueueTargetEventArgs(target));
                }
			}
		}

		/// <summary>
		/// Execution errors are handed to the interpreter instead of being thrown.
		/// </summary>
		private void OnErrorsOccurred(object sender, ErrorsOccurredEventArgs e)
		{
			krlInterpreter.SetMotionError(e.Exception);
		}

		/// <summary>
		/// A KeyNotFoundException from an unknown target id is reported as a motion error instead
		/// of escaping into the execution's callback.
		/// </summary>
		private void OnMotionTargetReached(object sender, TargetReachedEventArgs e)
		{
			try
			{
				SetTargetReached(e.TargetId, e.Time);
			}
			catch (Exception e2)
			{
				krlInterpreter.SetMotionError(e2);
			}
		}

		private void OnMotionMessagesOccurred(object sender, MessagesOccurredEventArgs e)
		{
		}

		private void OnMotionEventsOccurred(object sender, EventsOccurredEventArgs e)
		{
			// Each event id is a trigger id, and RelativeTime is taken as milliseconds: 250
			// becomes a TimeSpan of 0.25 seconds.
			foreach (MotionEvent motionEvent in e.MotionEvents)
			{
				ExecuteTrigger(motionEvent.EventId, TimeSpan.FromMilliseconds(motionEvent.RelativeTime));
			}
		}

		private void OnIsRobotStoppedChanged(object sender, EventArgs e)
		{
			IsRobotStoppedChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The trigger is removed before it runs, then a trigger with a Call pushes a function
		/// stack and any other trigger assigns its value; an unknown id makes RemoveTrigger throw,
		/// and that failure, like any other, goes to SetMotionError.
		/// </summary>
		private void ExecuteTrigger(int triggerId, TimeSpan time)
		{
			try
			{
				MotionTrigger trigger = GetTriggerById(triggerId, out _);
				RemoveTrigger(triggerId);

				if (trigger.Call != null)
				{
					ExecuteCallTrigger(trigger, time);
				}
				else
				{
					ExecuteAssignmentTrigger(trigger, time);
				}
			}
			catch (Exception ex)
			{
				krlInterpreter.SetMotionError(ex);
			}
		}

		private void ExecuteAssignmentTrigger(MotionTrigger trigger, TimeSpan time)
		{
			// AfterTriggerAssignment is raised even when the assignment throws; the exception then
			// reaches the catch in ExecuteTrigger.
			try
			{
				BeforeTriggerAssignment?.Invoke(this, new MotionQueueTriggerEventArgs(trigger, time));
				trigger.MemoryValue.SetValue(trigger.Value, Requesters.System);
			}
			finally
			{
				AfterTriggerAssignment?.Invoke(this, new MotionQueueTriggerEventArgs(trigger, time));
			}
		}

		private void ExecuteCallTrigger(MotionTrigger trigger, TimeSpan time)
		{
			// Pushes the trigger's call with its resolved arguments, priority and id;
			// AfterTriggerCall is still raised when the push throws.
			try
			{
				BeforeTriggerCall?.Invoke(this, new MotionQueueTriggerEventArgs(trigger, time));
				krlInterpreter.PushFunctionStackForTriggerCall(trigger.Call, trigger.ResolvedCallArguments, trigger.Priority, trigger.Id);
			}
			finally
			{
				AfterTriggerCall?.Invoke(this, new MotionQueueTriggerEventArgs(trigger, time));
			}
		}

		/// <summary>
		/// In default mode the target may sit anywhere in the queue; when it is its block's last
		/// target, the block leaves the queue and its main-run actions are completed, and current
		/// then moves to the new queue head.
		/// </summary>
		private void SetTargetReached(int targetId, TimeSpan time)
		{
			MotionTarget target;
			lock (listsLock)
			{
				if (MotionMode == MotionMode.DefaultMotion)
				{
					target = GetTargetById(targetId, out var index);
					if (target == null)
					{
						throw new KeyNotFoundException(string.Format("No target with id {0} found.", targetId));
					}
					target.Block.Targets.Remove(target);
					if (target.Block.Targets.Count == 0)
					{
						blocks.Remove(target.Block);
						Blocks = blocks.ToArray();
						SetBlockCompleted(target.Block);
					}
					targets.RemoveAt(index);
					Targets = targets.ToArray();
					CurrentBlock = Blocks.FirstOrDefault();
					CurrentTarget = Targets.FirstOrDefault();
					InterruptTarget = null;
					InterruptBlock = null;
				}
				else
				{
					// In interrupt mode only the current interrupt target can be reached, and any
					// other id throws.
					target = (MotionTarget)((InterruptTarget != null && InterruptTarget.Id == targetId) ? InterruptTarget : null);
					if (target == null)
					{
						throw new KeyNotFoundException(string.Format("No interrupt target with id {0} found.", targetId));
					}
					target.Block.Targets.Remove(target);
					if (InterruptBlock.Targets.Count == 0)
					{
						SetBlockCompleted(InterruptBlock);
					}
					// An emptied interrupt block is dropped, leaving current null until the next
					// interrupt motion registers.
					InterruptBlock = ((InterruptBlock.Targets.Count > 0) ? InterruptBlock : null);
					InterruptTarget = InterruptBlock?.Targets.FirstOrDefault();
					CurrentTarget = InterruptTarget;
					CurrentBlock = InterruptBlock;
				}
			}
			TargetReached?.Invoke(this, new MotionQueueTargetReachedEventArgs(target, time));
			mainRunVariablesHandler?.SetBlock(CurrentBlock);
			functionGeneratorHandler?.SetBlock(CurrentBlock);
			debugCallStack.SetMotion(CurrentTarget);
			Changed?.Invoke(this, new MotionQueueChangedEventArgs());
		}

		/// <summary>
		/// Removes the trigger from both its block and the queue list, and throws
		/// KeyNotFoundException for an unknown id.
		/// </summary>
		private void RemoveTrigger(int triggerId)
		{
			lock (listsLock)
			{
				MotionTrigger motionTrigger = GetTriggerById(triggerId, out var index);
				if (motionTrigger == null)
				{
					throw new KeyNotFoundException(string.Format("No trigger with id {0} found.", triggerId));
				}
				motionTrigger.Block.Triggers.Remove(motionTrigger);
				triggers.RemoveAt(index);
				Triggers = triggers.ToArray();
			}
			TriggersChanged?.Invoke(this, new MotionQueueTriggerChangedEventArgs());
		}

		/// <summary>
		/// Searches from the end, so with duplicate ids the latest entry wins; index is -1 when
		/// nothing matches.
		/// </summary>
		private MotionTarget GetTargetById(int targetId, out int index)
		{
			for (int i = targets.Count - 1; i >= 0; i--)
			{
				MotionTarget motionTarget = targets[i];
				if (motionTarget.Id == targetId)
				{
					index = i;
					return motionTarget;
				}
			}
			index = -1;
			return null;
		}

		/// <summary>
		/// The same backward search, run over the trigger list.
		/// </summary>
		private MotionTrigger GetTriggerById(int triggerId, out int index)
		{
			for (int i = triggers.Count - 1; i >= 0; i--)
			{
				MotionTrigger motionTrigger = triggers[i];
				if (motionTrigger.Id == triggerId)
				{
					index = i;
					return motionTrigger;
				}
			}
			index = -1;
			return null;
		}

		/// <summary>
		/// Runs under listsLock from OnMotionRegistrationCompleted; triggers that already have a
		/// target keep it.
		/// </summary>
		private void AssignTargetToUnassignedTriggers(IMotionTarget motionTarget)
		{
			IEnumerable<MotionTrigger> source = from t in triggers
				where t.MotionTarget is null
				select t;
			foreach (MotionTrigger item in source)
			{
				item.MotionTarget = motionTarget;
			}
		}

		/// <summary>
		/// Reports the block as done under the same block id that RegisterMotionAction stores
		/// actions under.
		/// </summary>
		private void SetBlockCompleted(IMotionBlock block)
		{
			MainRunActions.SetMotionCompleted(block.Id);
		}

		/// <summary>
		/// Prefers the $POS_ACT variable and asks the motion execution only when that variable
		/// cannot be read as an IE6Pos.
		/// </summary>
		private IE6Pos GetCurrentCartesianPosition()
		{
			if (!globalMemoryScope.TryGetValue<IE6Pos>("$POS_ACT", Requesters.System, out var value))
			{
				return motionExecution.GetCurrentCartesianPosition();
			}

			return value;
		}

		/// <summary>
		/// Same fallback for joints: $AXIS_ACT first, then the motion execution.
		/// </summary>
		private IE6Axis GetCurrentJointPositions()
		{
			if (!globalMemoryScope.TryGetValue<IE6Axis>("$AXIS_ACT", Requesters.System, out var value))
			{
				return motionExecution.GetCurrentJointPositions();
			}

			return value;
		}
	}
}
