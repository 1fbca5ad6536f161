using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
	/// <summary>
	/// Contains extensions methods to move robots in many situations.
	/// </summary>
	public static class MoveExtensions
	{
		/// <summary>
		/// Moves the robot to a virtualPosition.
		/// </summary>
		public static void MoveToPosition(this IRobotController robot, IPositionFrame position)
		{
			// Joint positions ignore base and tool, so frame data is only resolved for Cartesian
			// targets.
			if (position.IsJointsPosition())
			{
				MoveToJointsPosition(robot, position);
			}
			else
			{
				// A position without frame data info falls back to the world frame, so base and
				// tool come from FrameData.World.
				if (!position.TryGetFrameDataInfo(true, out FrameData frameData))
				{
					frameData = FrameData.World;
				}

				IRobotFrame usedBase = frameData.ToBase(robot);
				IRobotFrame usedTool = frameData.ToTool(robot);

				MoveToCartesianPosition(robot, position, usedBase, usedTool, frameData.IsExternalTcp);
			}
		}

		/// <summary>
		/// Moves the robot to a virtualPosition.
		/// </summary>
		/// <param name="robot">The RobotController to move.</param>
		/// <param name="position">The BinaryPos FrameData to use.</param>
		/// <param name="usedBase">The controller base to use.</param>
		/// <param name="usedTool">The controller tool to use.</param>
		/// <param name="isExternalTcp">A flag indicating whether the TCP is external.</param>
		public static void MoveToPosition(this IRobotController robot, IPositionFrame position, IRobotFrame usedBase, IRobotFrame usedTool, bool isExternalTcp)
		{
			if (position.IsJointsPosition())
			{
				MoveToJointsPosition(robot, position);
			}
			else
			{
				MoveToCartesianPosition(robot, position, usedBase, usedTool, isExternalTcp);
			}
		}

		/// <summary>
		/// Moves the robot to a position.
		/// </summary>
		/// <param name="robot">The RobotController to move.</param>
		/// <param name="position">The KrlStruct position to use. FrameData fields are not used.</param>
		/// <param name="frameData">The KrlFDat input of the motion.</param>
		public static void MoveToPosition(this IRobotController robot, IKrlStruct position, IKrlFDat frameData)
		{
			// Only an axis struct is treated as a joint target; any other struct is cast to a
			// frame and throws if it is neither.
			if (position is IKrlAxis axis)
			{
				MoveToKrlJointsPosition(robot, axis, frameData);
			}
			else
			{
				MoveToCartesianPosition(robot, (IKrlFrame)position, frameData);
			}
		}

		/// <summary>
		/// Moves a robot to a Cartesian virtualPosition.
		/// Used by BinaryPos so default FrameData is always base, tool is base-1 and uses internal jointValues.
		/// </summary>
		/// <param name="robot">Robot to move.</param>
		/// <param name="position">Position to move robot to.</param>
		private static void MoveToCartesianPosition(IRobotController robot, IPositionFrame position, IRobotFrame usedBase, IRobotFrame usedTool, bool isExternalTcp)
		{
			// Status and turn bits the position does not declare are forced to undefined, so the
			// solver keeps its own choice for them.
			Matrix targetWorldPosition = position.TransformationInReference;
			StatusAndTurn statusAndTurn = position.ToStatusAndTurn();
			PositionParts parts = position.GetPositionParts();
			if (!parts.HasFlag(PositionParts.Status))
			{
				statusAndTurn = new StatusAndTurn(StatusByte.Undefined, statusAndTurn.Turn);
			}

			if (!parts.HasFlag(PositionParts.Turn))
			{
				statusAndTurn = new StatusAndTurn(statusAndTurn.Status, TurnByte.Undefined);
			}

			FrameData frameData = new FrameData(usedTool, usedBase, isExternalTcp, robot);
			JointValues jointValues = position.ToJointValues(robot);

			MoveToCartesianPosition(robot, targetWorldPosition, statusAndTurn, frameData, jointValues);
		}

		/// <summary>
		/// Moves a robot to a Cartesian virtualPosition.
		/// Use when KrlE6POS are used.
		/// KRL frame can be coupled with KrlFDat input for FrameData.
		/// </summary>
		/// <param name="robot">Robot to move.</param>
		/// <param name="position">Position to move to.</param>
		/// <param name="frameData">BASE_DATA, TOOL_DATA and EX_AX_IGNORE from KRLFDat.</param>
		private static void MoveToCartesianPosition(IRobotController robot, IKrlFrame position, IKrlFDat frameData)
		{
			// The target frame is merged into the current pose, so components missing from the
			// frame keep the robot's present values.
			IKrlE6Pos currentPosition = robot.ToKrlModelPos(false);
			position.MergeInto(currentPosition);

			Matrix targetWorldPosition = currentPosition.ToMatrix();
			StatusAndTurn statusAndTurn = currentPosition.ToStatusAndTurn();
			// Internal joints come from the current robot state; only external joints are taken
			// from the target frame.
			JointValues jointValues = robot.ToJointValues().UpdateExternalJointValues(position);

			// Without KRL frame data the robot's current base and tool are used, unlike the joint
			// path, which falls back to world.
			FrameData usedFrameData = frameData != null
				? frameData.ToFrameData()
				: robot.ToFrameData();

			MoveToCartesianPosition(robot, targetWorldPosition, statusAndTurn, usedFrameData, jointValues);
		}

		/// <summary>
		/// Moves to a Cartesian virtualPosition.
		/// </summary>
		/// <param name="robot">Robot to move.</param>
		/// <param name="targetMatrix">Target virtualPosition.</param>
		/// <param name="statusAndTurn">The wanted status and turn axes.</param>
		/// <param name="frameData">The target frame data.</param>
		/// <param name="jointValues">The axes joint values.</param>
		private static void MoveToCartesianPosition(IRobotController robot, Matrix targetMatrix, StatusAndTurn statusAndTurn, FrameData frameData, JointValues jointValues)
		{
			// 2 times because the second is more consistent. Probably to finish some calculations.
			for (int i = 0; i < 2; i++)
			{
				// A fresh target is created on each pass, so the second pass starts from the state
				// the first one left on the robot.
				IMotionTarget target = robot.CreateTarget();

				// To be valid in many situations and in the correct order:
				target.Fill(frameData);
				target.Fill(jointValues);
				target.TargetMatrix = targetMatrix;
				target.FillExternalJoints(jointValues);

				if (!statusAndTurn.Status.IsUndefined)
				{
					target.CurrentConfiguration = statusAndTurn.Status.ToSimConfigurationIndex(robot);
				}

				target.TargetMatrix = targetMatrix;
				target.MotionType = MotionType.Joint;
				// A defined turn overrides the solved joints: each rotational joint is shifted by
				// whole turns to match its sign bit, and near-zero overshoots are folded back.
				if (!statusAndTurn.Turn.IsUndefined)
				{
					target.MotionType = MotionType.Joint;
					IList<double> allJointValues = statusAndTurn.Turn.GetAdjustedJointValues(target.GetAllJointValues(), robot, true);
					target.UseJointValues = true;
					target.SetAllJointValues(allJointValues);
				}

				// Assigning the target to the tester moves the robot; disposing the tester ends
				// the test session.
				using (IMotionTester motionTester = robot.GetMotionTester())
				{
					motionTester.CurrentTarget = target;
				}
			}
		}

		/// <summary>
		/// Moves a robot to a position with joints coordinates.
		/// </summary>
		/// <param name="robot">Robot to move.</param>
		/// <param name="position">Position to move to.</param>
		private static void MoveToJointsPosition(IRobotController robot, IPositionFrame position)
		{
			// Local mode with empty tool and base names makes the matrix a pure robot-world pose,
			// matching the stored joint values.
			IMotionTarget target = robot.CreateTarget();

			// Taken from IMotionTarget.UpdateTargetMatrix:
			target.TargetMode = TargetMode.Local;
			target.UseJointValues = true;
			target.ToolName = string.Empty;
			target.BaseName = string.Empty;
			target.SetExternalJointValues(position.ExternalJointValues);
			target.CurrentConfiguration = position.Configuration;
			target.TargetMatrix = position.TransformationInWorld.ToRobotWorld(robot);
			target.SetAllJointValues(position.JointValues);

			using (IMotionTester motionTester = robot.GetMotionTester())
			{
				motionTester.CurrentTarget = target;
			}
		}

		/// <summary>
		/// Moves a robot to a position with joints coordinates.
		/// </summary>
		/// <param name="robot">Robot to move.</param>
		/// <param name="axis">Position to move to.</param>
		/// <param name="frameData"> FrameData input.</param>
		private static void MoveToKrlJointsPosition(IRobotController robot, IKrlAxis axis, IKrlFDat frameData)
		{
			IMotionTarget target = robot.CreateTarget();

			// Joints the axis struct does not set keep the values of the freshly created target.
			JointValues jointValues = target.ToJointValues().UpdateJointValues(axis);

			// Write frame data if given.
			target.Fill(frameData != null ? frameData.ToFrameData() : FrameData.World);

			target.UseJointValues = true;
			target.SetAllJointValues(jointValues.AllJoints);

			using (IMotionTester motionTester = robot.GetMotionTester())
			{
				motionTester.CurrentTarget = target;
			}
		}
	}
}
