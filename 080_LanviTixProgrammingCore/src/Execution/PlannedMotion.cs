/*
 * Collects the items planned for one motion command block: targets, events, stop-when conditions
 * and constant-velocity commands. Every Add method appends the new item to the shared Items list,
 * which keeps insertion order across all kinds, and also to the list for its own kind. A
 * trajectory exists only for instances made by ForSpline. Targets and events are then also
 * appended to its Items in the same order, while stop-when and constant-velocity items are kept
 * only here. The single-command factories build an instance with no trajectory and add one item,
 * or the targets of a circular move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.ProgrammingCore.Execution.Planning;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.ProgrammingCore.Execution
{
	public class PlannedMotion
	{
		/// <summary>
		/// Holds every planned item in the order it was added; the four typed lists below hold the
		/// same objects again, split by kind.
		/// </summary>
		private readonly List<PlannedMotionItem> items;
		private readonly List<PlannedMotionEvent> plannedEvents;
		private readonly List<PlannedMotionTarget> plannedTargets;
		private readonly List<PlannedStopWhenCondition> plannedStopWhenConditions;
		private readonly List<PlannedConstantVelocity> plannedConstantVelocities;

		private PlannedMotion(
			[NotNull] IMotionCommandBlock motionBlock,
			[CanBeNull] IRrsTrajectory rrsTrajectory,
			bool hasPreviousExecutingTargets)
		{
			MotionBlock = motionBlock ?? throw new ArgumentNullException(nameof(motionBlock));
			// Null unless created through ForSpline; the Add methods test it with ?. so planning
			// without a trajectory just skips that step.
			RrsTrajectory = rrsTrajectory;
			HasPreviousExecutingTargets = hasPreviousExecutingTargets;
			// Initial capacities are sizing hints only; the lists grow as items are added.
			items = new List<PlannedMotionItem>(3);
			plannedEvents = new List<PlannedMotionEvent>(3);
			plannedTargets = new List<PlannedMotionTarget>(3);
			plannedStopWhenConditions = new List<PlannedStopWhenCondition>(3);
			plannedConstantVelocities = new List<PlannedConstantVelocity>(2);
		}

		[NotNull]
		public IMotionCommandBlock MotionBlock { get; }

		[CanBeNull]
		public IRrsTrajectory RrsTrajectory { get; }

		public bool HasPreviousExecutingTargets { get; }

		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<PlannedMotionItem> Items => items;

		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<PlannedMotionEvent> PlannedEvents => plannedEvents;

		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<PlannedMotionTarget> PlannedTargets => plannedTargets;

		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<PlannedStopWhenCondition> PlannedStopWhenConditions => plannedStopWhenConditions;

		[NotNull]
		[ItemNotNull]
		public IReadOnlyList<PlannedConstantVelocity> PlannedConstantVelocities => plannedConstantVelocities;

		/// <summary>
		/// Taken from the first planned target whose command carried a synchronization; for
		/// example, with targets whose syncs are null, S and T, the result is S. Null when no
		/// target has one or there are no targets.
		/// </summary>
		[CanBeNull]
		public IMotionSync MotionSynchronization => plannedTargets.FirstOrDefault(t => t.MotionSynchronization != null)
			?.MotionSynchronization;

		public static PlannedMotion ForSingleCommandTarget(
			[NotNull] IRrsMotionTarget target,
			[NotNull] [ItemNotNull] IEnumerable<AdditionalMotionAction> additionalMotionActions,
			[NotNull] IMotionCommand motionCommand,
			[NotNull] IMotionCommandBlock motionBlock,
			[CanBeNull] IEnumerable<IStopWhenMotionCommand> assignedStopWhenConditions,
			bool hasPreviousExecutingTargets)
		{
			var plannedMotion = new PlannedMotion(motionBlock, null, hasPreviousExecutingTargets);
			plannedMotion.AddTarget(
				false,
				target,
				motionCommand,
				assignedStopWhenConditions,
				null,
				additionalMotionActions);
			return plannedMotion;
		}

		public static PlannedMotion ForSingleCommandTarget(
			[NotNull] RrsCircTargets circTargets,
			[NotNull] [ItemNotNull] IEnumerable<AdditionalMotionAction> additionalMotionActions,
			[NotNull] IMotionCommand motionCommand,
			[NotNull] IMotionCommandBlock motionBlock,
			[CanBeNull] IEnumerable<IStopWhenMotionCommand> assignedStopWhenConditions,
			bool hasPreviousExecutingTargets)
		{
			// For a circular move the help target is added first and flagged as a help point, and
			// it alone carries the stop-when conditions and additional actions; the optional angle
			// follows, also as a help point, and the end target comes last as the only non-help
			// point.
			var plannedMotion = new PlannedMotion(motionBlock, null, hasPreviousExecutingTargets);
			plannedMotion.AddTarget(
				true,
				circTargets.HelpTarget,
				motionCommand,
				assignedStopWhenConditions,
				null,
				additionalMotionActions);
			if (circTargets.Angle != null)
			{
				plannedMotion.AddTarget(true, circTargets.Angle, motionCommand, null, null, null);
			}
			plannedMotion.AddTarget(false, circTargets.EndTarget, motionCommand, null, null, null);
			return plannedMotion;
		}

		public static PlannedMotion ForSingleCommandEvent(
			[NotNull] IRrsEventSpecification rrsEventSpecification,
			[NotNull] IMotionCommand motionCommand,
			[NotNull] IMotionCommandBlock motionBlock,
			TimeSpan additionalInterpreterDelay,
			bool hasPreviousExecutingTargets)
		{
			var plannedMotion = new PlannedMotion(motionBlock, null, hasPreviousExecutingTargets);
			plannedMotion.AddEvent(rrsEventSpecification, motionCommand, additionalInterpreterDelay);
			return plannedMotion;
		}

		public static PlannedMotion ForSingleCommandStopWhenCondition(
			[NotNull] IStopWhenMotionCommand command,
			[NotNull] IMotionCommandBlock motionBlock,
			bool hasPreviousExecutingTargets)
		{
			var plannedMotion = new PlannedMotion(motionBlock, null, hasPreviousExecutingTargets);
			plannedMotion.AddStopWhenCondition(command);
			return plannedMotion;
		}

		/// <summary>
		/// Only factory that creates a trajectory, so targets and events added afterwards through
		/// the Add methods are also mirrored into it.
		/// </summary>
		public static PlannedMotion ForSpline(
			[NotNull] IMotionCommandBlock motionBlock,
			bool hasPreviousExecutingTargets)
			=> new PlannedMotion(motionBlock, new RrsTrajectory(), hasPreviousExecutingTargets);

		public void AddEvent(
			IRrsEventSpecification eventSpecification,
			IMotionCommand motionCommand,
			TimeSpan additionalInterpreterDelay)
		{
			var plannedEvent = new PlannedMotionEvent(
				eventSpecification,
				motionCommand,
				additionalInterpreterDelay);
			items.Add(plannedEvent);
			plannedEvents.Add(plannedEvent);
			// Events go into the trajectory as their event specification, placed after any targets
			// and events added earlier.
			RrsTrajectory?.Items.Add(eventSpecification);
		}

		public void AddTarget(
			bool isHelpPoint,
			[NotNull] IRrsMotionTarget target,
			IMotionCommand motionCommand,
			[CanBeNull] [ItemNotNull] IEnumerable<IStopWhenMotionCommand> assignedStopWhenConditions,
			[CanBeNull] [ItemNotNull] IEnumerable<IConstantVelocityMotionCommand> constantVelocity,
			[CanBeNull] [ItemNotNull] IEnumerable<AdditionalMotionAction> additionalMotionActions)
		{
			var plannedTarget = new PlannedMotionTarget(
				isHelpPoint,
				target,
				motionCommand,
				assignedStopWhenConditions,
				constantVelocity,
				additionalMotionActions);
			items.Add(plannedTarget);
			plannedTargets.Add(plannedTarget);
			// The raw target is appended, not the planned wrapper, so the trajectory order matches
			// the order of target and event Add calls.
			RrsTrajectory?.Items.Add(target);
		}

		public void AddConstantVelocity([NotNull] IConstantVelocityMotionCommand constantVelocityCommand)
		{
			var plannedConstantVelocity = new PlannedConstantVelocity(constantVelocityCommand);
			// Constant-velocity commands are not mirrored into the trajectory, only into Items and
			// their own list.
			items.Add(plannedConstantVelocity);
			plannedConstantVelocities.Add(plannedConstantVelocity);
		}

		public void AddStopWhenCondition([NotNull] IStopWhenMotionCommand stopWhenMotionCommand)
		{
			var plannedStopWhenCondition = new PlannedStopWhenCondition(stopWhenMotionCommand);
			// Like constant-velocity items, stop-when conditions never reach the trajectory.
			items.Add(plannedStopWhenCondition);
			plannedStopWhenConditions.Add(plannedStopWhenCondition);
		}

		public override string ToString() =>
			$"MotionBlock: {MotionCommands.GetBlockType(MotionBlock)}, " +
				$"PlannedEvents: {PlannedEvents.Count}, " +
				$"PlannedTargets: {PlannedTargets.Count}, " +
				$"PlannedStopWhenConditions: {PlannedStopWhenConditions.Count}";
	}
}
