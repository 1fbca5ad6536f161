/*
 * Describes one planned motion target: its id, whether it is a help point, the motion command, and
 * lists of stop-when conditions, constant-velocity commands and additional actions bound to it.
 * The synchronization is read from the command's motion data when both exist. Tool and base names
 * come from the target, or are empty without one.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.ProgrammingCore.Execution.Planning;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
	public class PlannedMotionTarget : PlannedMotionItem
	{
		/// <summary>
		/// Builds a target known only by id: Target stays null, so ToolName and BaseName become
		/// empty strings and all three lists start empty.
		/// </summary>
		public PlannedMotionTarget(
			bool isHelpPoint,
			int targetId,
			[CanBeNull] IMotionCommand motionCommand)
			: base(motionCommand)
		{
			TargetId = targetId;
			Target = null;
			IsHelpPoint = isHelpPoint;
			MotionSynchronization = motionCommand?.GetMotionData()?.MotionSynchronization;
			AssignedStopWhenConditions = new List<IStopWhenMotionCommand>(0);
			ConstantVelocity = new List<IConstantVelocityMotionCommand>(0);
			AdditionalMotionActions = new List<AdditionalMotionAction>(0);
			ToolName = Target?.ToolName ?? string.Empty;
			BaseName = Target?.BaseName ?? string.Empty;
		}

		public PlannedMotionTarget(
			bool isHelpPoint,
			[NotNull] IRrsMotionTarget target,
			IMotionCommand motionCommand,
			[CanBeNull] [ItemNotNull] IEnumerable<IStopWhenMotionCommand> assignedStopWhenConditions,
			[CanBeNull] [ItemNotNull] IEnumerable<IConstantVelocityMotionCommand> constantVelocity,
			[CanBeNull] [ItemNotNull] IEnumerable<AdditionalMotionAction> additionalMotionActions)
			: base(motionCommand)
		{
			TargetId = target.Id;
			Target = target;
			IsHelpPoint = isHelpPoint;
			MotionSynchronization = motionCommand?.GetMotionData()?.MotionSynchronization;
			// Each given sequence is copied once into a new list, so later changes to the caller's
			// source do not reach it, and a null sequence becomes an empty list so these
			// properties are never null.
			AssignedStopWhenConditions = assignedStopWhenConditions?.ToList() ?? new List<IStopWhenMotionCommand>(0);
			ConstantVelocity = constantVelocity?.ToList() ?? new List<IConstantVelocityMotionCommand>(0);
			AdditionalMotionActions = additionalMotionActions?.ToList() ?? new List<AdditionalMotionAction>(0);
			ToolName = Target?.ToolName ?? string.Empty;
			BaseName = Target?.BaseName ?? string.Empty;
		}

		public int TargetId { get; }
		public bool IsHelpPoint { get; }
		[CanBeNull]
		public IRrsMotionTarget Target { get; }
		[NotNull]
		[ItemNotNull]
		public IList<IStopWhenMotionCommand> AssignedStopWhenConditions { get; }
		[NotNull]
		[ItemNotNull]
		public IList<IConstantVelocityMotionCommand> ConstantVelocity { get; }
		[NotNull]
		[ItemNotNull]
		public IList<AdditionalMotionAction> AdditionalMotionActions { get; }
		[CanBeNull]
		public IMotionSync MotionSynchronization { get; }
		[NotNull]
		public string ToolName { get; }
		[NotNull]
		public string BaseName { get; }

		public override string ToString() =>
			$"TargetId: {TargetId}, IsHelpPoint: {IsHelpPoint}, MotionCommand: {MotionCommand}, " +
				$"AssignedStopWhenConditions: {AssignedStopWhenConditions.Count}, " +
				$"ConstantVelocity: {ConstantVelocity.Count}";
	}
}
