using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion registration to manage adding target points, trigger and so on.
	/// </summary>
	internal class MotionRegistration : IMotionRegistration
	{
		private readonly Func<long> getStepNumber;
		private readonly Func<int> getNextMotionId;
		private readonly Action<MotionBlock> onMotionRegistrationCompleted;
		private readonly Action<MotionBlock> onDiscardMotionRegistration;
		private readonly MotionBlock block;

		/// <summary>
		/// Initializes a new <see cref="MotionRegistration" />.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="statement">Statement.</param>
		/// <param name="blockType">Block type.</param>
		/// <param name="memorySnapshot">Memory snapshot.</param>
		public MotionRegistration(MotionQueue owner, IKrlNode statement, MotionBlockType blockType, IMemorySnapshot memorySnapshot)
		{
			// The block ID is drawn from the owner once per registration, so every target, trigger
			// and condition added later shares this one block.
			int blockId = owner.GetNextBlockId();

			// The owner's members are kept as delegates, so the registration holds no other
			// reference to the queue beyond these callbacks.
			getStepNumber = owner.GetStepNumber;
			getNextMotionId = owner.GetNextCommandId;
			onMotionRegistrationCompleted = owner.OnMotionRegistrationCompleted;
			onDiscardMotionRegistration = owner.OnDiscardMotionRegistration;
			block = new MotionBlock(blockId, statement, blockType, memorySnapshot);
		}

		/// <summary>
		/// Gets the <see cref="MotionBlock" />.
		/// </summary>
		public IMotionBlock Block => block;

		/// <summary>
		/// Registers a motion target to the motion block.
		/// </summary>
		/// <param name="statement">Target statement</param>
		/// <param name="functionType">Function type.</param>
		/// <returns><see cref="IMotionTargetRegistration" />.</returns>
		public IMotionTargetRegistration RegisterTarget(IKrlNode statement, FunctionType functionType)
		{
			// The step number and motion ID are both read when the target is created, so a target
			// registered later always gets a later ID from the shared counter.
			MotionTarget motionTarget = new MotionTarget(getStepNumber(), block, getNextMotionId(), statement, functionType);

			// Add new motion target to the block
			block.Targets.Add(motionTarget);

			// Assign the motion target to asynchronous triggers registered before the target
			foreach (MotionTrigger trigger in block.Triggers.Where(t => t.MotionTarget == null))
			{
				// Triggers registered before any target have no target yet and take this one.
				// Triggers that already have a target keep it, so a later target never takes over
				// earlier triggers.
				trigger.MotionTarget = motionTarget;
			}

			// The caller uses the returned registration to attach the motion command once one
			// exists.
			return new MotionTargetRegistration(motionTarget);
		}

		/// <summary>
		/// Registers an assignment trigger to the motion block.
		/// </summary>
		/// <param name="trigger">Trigger statement.</param>
		/// <param name="memoryValue">Memory value.</param>
		/// <param name="value">Value.</param>
		/// <returns><see cref="IMotionTriggerRegistration" />.</returns>
		public IMotionTriggerRegistration RegisterAssignmentTrigger(IKrlNode trigger, IMemoryValue memoryValue, object value)
		{
			// The ID comes from the same counter as targets, so the IDs of triggers and targets
			// show the order in which they were registered within the block.
			MotionTrigger motionTrigger = new MotionTrigger(block, getNextMotionId(), trigger, memoryValue, value);

			// Add new motion trigger to the block
			block.Triggers.Add(motionTrigger);

			// The trigger's MotionTarget stays null until a later RegisterTarget call on this
			// block sets it.
			return new MotionTriggerRegistration(motionTrigger);
		}

		/// <summary>
		/// Registers a call trigger to the motion block.
		/// </summary>
		/// <param name="trigger">Trigger statement.</param>
		/// <param name="priority">Call priority.</param>
		/// <param name="call">Call.</param>
		/// <param name="resolvedCallArguments">Resolved call arguments.</param>
		/// <returns><see cref="IMotionTriggerRegistration" />.</returns>
		public IMotionTriggerRegistration RegisterCallTrigger(IKrlNode trigger, int priority, IKrlCall call,
			object[] resolvedCallArguments)
		{
			// The argument values are resolved when the trigger is registered and are stored as
			// given, so later changes to the source variables do not reach this trigger.
			MotionTrigger motionTrigger = new MotionTrigger(block, getNextMotionId(), trigger, priority, call, resolvedCallArguments);

			// Add new motion trigger to the block
			block.Triggers.Add(motionTrigger);

			return new MotionTriggerRegistration(motionTrigger);
		}

		/// <summary>
		/// Registers a STOP WHEN statement to the motion block.
		/// </summary>
		/// <param name="stopWhen">STOP WHEN statement.</param>
		/// <returns><see cref="IMotionStopWhenRegistration" />.</returns>
		public IMotionStopWhenRegistration RegisterStopWhen(IKrlStopWhen stopWhen)
		{
			// STOP WHEN conditions take their IDs from the same counter as targets and triggers.
			MotionStopWhen motionStopWhen = new MotionStopWhen(block, getNextMotionId(), stopWhen);

			// Add new motion stop to the block
			block.StopWhenConditions.Add(motionStopWhen);

			return new MotionStopWhenRegistration(motionStopWhen);
		}

		/// <summary>
		/// Registers a CONST_VEL statement to the motion block.
		/// </summary>
		/// <param name="constantVelocity">CONST_VEL statement.</param>
		/// <returns><see cref="IMotionConstantVelocityRegistration" />.</returns>
		public IMotionConstantVelocityRegistration RegisterConstantVelocity(IKrlConstVelStatement constantVelocity)
		{
			// CONST_VEL sections take their IDs from the same counter as targets and triggers.
			MotionConstantVelocity motionConstantVelocity = new MotionConstantVelocity(block, getNextMotionId(), constantVelocity);

			// Add new constant velocity to the block
			block.ConstantVelocityDefinitions.Add(motionConstantVelocity);

			return new MotionConstantVelocityRegistration(motionConstantVelocity);
		}

		/// <summary>
		/// Completes the registration.
		/// </summary>
		public void EndRegistration()
		{
			// The block goes to the owner as it is. Targets or triggers registered after this call
			// are still added to the same block object.
			onMotionRegistrationCompleted(block);
		}

		/// <summary>
		/// Discards the registration.
		/// </summary>
		public void Discard()
		{
			// The owner is told to drop the block. This registration keeps its reference, so any
			// later Register call still changes the discarded block.
			onDiscardMotionRegistration(block);
		}
	}
}
