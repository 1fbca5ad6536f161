using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;
using static LanviTix.ProgrammingCore.Conversion.KinematicRelationExtensions;
using StaticMatrix = TelveVo.Create3D.Matrix;

namespace LanviTix.ProgrammingCore.Conversion
{
	/// <summary>
	/// Extension methods for converting between different representations of position data.
	/// </summary>
	public static class ConversionExtensions
	{
		/// <summary>
		/// Rounds the given KRL positions to the specified number of digits.
		/// </summary>
		public static IKrlE6Pos Round(this IKrlE6Pos value, int digits)
		{
			// S and T are integers and are copied without rounding. Null parts stay null.
			return new KrlE6Pos
			{
				X = RoundNullable(value.X, digits),
				Y = RoundNullable(value.Y, digits),
				Z = RoundNullable(value.Z, digits),
				A = RoundNullable(value.A, digits),
				B = RoundNullable(value.B, digits),
				C = RoundNullable(value.C, digits),
				E1 = RoundNullable(value.E1, digits),
				E2 = RoundNullable(value.E2, digits),
				E3 = RoundNullable(value.E3, digits),
				E4 = RoundNullable(value.E4, digits),
				E5 = RoundNullable(value.E5, digits),
				E6 = RoundNullable(value.E6, digits),
				S = value.S,
				T = value.T,
			};
		}

		/// <summary>
		/// Converts <see cref="Matrix"/> and <see cref="StatusAndTurn"/> to a KRL model position (<see cref="IKrlE6Pos"/>).
		/// </summary>
		/// <param name="value">Physical position represented as a <see cref="Matrix"/>.</param>
		/// <param name="statusAndTurn">Status and turn for a KRL position.</param>
		[Experimental]
		public static IKrlE6Pos ToKrlModelPos(this StaticMatrix value, StatusAndTurn statusAndTurn)
		{
			// WPR order is reversed into KRL: A is rotation about Z, B about Y, and C about X.
			Vector3 wpr = value.GetWPR();
			Vector3 p = value.GetP();
			return new KrlE6Pos
			{
				X = p.X,
				Y = p.Y,
				Z = p.Z,
				A = wpr.Z,
				B = wpr.Y,
				C = wpr.X,
				S = statusAndTurn.Status.Value,
				T = statusAndTurn.Turn.Value,
			};
		}

		/// <summary>
		/// Converts a robot controller to a KRL model position (<see cref="IKrlE6Pos"/>).
		/// </summary>
		/// <param name="controller">Robot controller represented as a <see cref="IRobotController"/>.</param>
		[Experimental]
		public static IKrlE6Pos ToKrlModelPos(this IRobotController controller)
		{
			KrlE6Pos value = (KrlE6Pos)controller.ToolCenterPoint.ToKrlModelPos(controller.ToStatusAndTurn());
			for (int i = 0; i < controller.ExternalJoints.Count; i++)
			{
				IJoint joint = controller.ExternalJoints[i];
				SetExternalJointValue(value, i, joint.Dof.Value);
			}
			return value;
		}

		/// <summary>
		/// Converts a robot controller to a KRL model position (<see cref="IKrlE6Pos"/>).
		/// </summary>
		/// <param name="controller">Robot controller represented as a <see cref="IRobotController"/>.</param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Pos ToKrlModelPos(this IRobotController controller, bool setUnspecifiedToZero)
		{
			KrlE6Pos result = (KrlE6Pos)controller.ToKrlModelPos();
			if (!setUnspecifiedToZero)
			{
				return result;
			}
			// Only E1..E6 are defaulted. X..C come from the TCP matrix and are never null.
			result.E1 = result.E1.GetValueOrDefault();
			result.E2 = result.E2.GetValueOrDefault();
			result.E3 = result.E3.GetValueOrDefault();
			result.E4 = result.E4.GetValueOrDefault();
			result.E5 = result.E5.GetValueOrDefault();
			result.E6 = result.E6.GetValueOrDefault();
			return result;
		}

		/// <summary>
		/// Converts a robot controller to a KRL model position (<see cref="IKrlE6Pos"/>).
		/// </summary>
		/// <param name="controller">Robot controller represented as a <see cref="IRobotController"/>.</param>
		/// <param name="frameData">Current frame data represented as a <see cref="FrameData"/>.</param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Pos ToKrlModelPos(this IRobotController controller, FrameData frameData, bool setUnspecifiedToZero)
		{
			using (IMotionTarget target = controller.CreateTarget())
			{
				// A temporary target resolves the frame data by name; its pose is whatever
				// CreateTarget supplies. The target is disposed after conversion.
				target.BaseName = frameData.ToBaseName(target);
				target.ToolName = frameData.ToToolName(target);
				target.ExternalTcp = frameData.IsExternalTcp;
				return target.ToKrlModelPos(setUnspecifiedToZero);
			}
		}

		/// <summary>
		/// Converts an <see cref="IPositionFrame"/> to a KRL model position (<see cref="IKrlE6Pos"/>).
		/// </summary>
		/// <param name="value">Physical position represented as a <see cref="IPositionFrame"/>.</param>
		/// <param name="includeParts">Specifies which parts of a <see cref="IPositionFrame"/> are included in the output.</param>
		[Experimental]
		public static IKrlE6Pos ToKrlModelPos(this IPositionFrame value, PositionParts includeParts)
		{
			// None means there is no point to emit, so callers get null, not an empty record.
			if (includeParts == PositionParts.None)
			{
				return null;
			}
			// When filtering the positions, we need to have all the parts because we cannot guarantee that
			// the indices of the external joints are zero-based in the input position.
			return ToKrlModelPos(value, true).FilterParts(includeParts);
		}

		/// <summary>
		/// Converts an <see cref="IPositionFrame"/> to a KRL model position (<see cref="IKrlE6Pos"/>).
		/// </summary>
		/// <param name="value">Physical position represented as a <see cref="IPositionFrame"/>.</param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Pos ToKrlModelPos(this IPositionFrame value, bool setUnspecifiedToZero)
		{
			// Only the first six external joints are copied, and an index outside 0..5 is ignored.
			KrlE6Pos result = (KrlE6Pos)value.TransformationInReference.ToKrlModelPos(value.ToStatusAndTurn());
			for (int i = 0; i < value.ExternalJointValues.Count; i++)
			{
				SetExternalJointValue(result, i, value.ExternalJointValues[i]);
			}

			if (!setUnspecifiedToZero)
			{
				return result;
			}
			result.E1 = result.E1.GetValueOrDefault();
			result.E2 = result.E2.GetValueOrDefault();
			result.E3 = result.E3.GetValueOrDefault();
			result.E4 = result.E4.GetValueOrDefault();
			result.E5 = result.E5.GetValueOrDefault();
			result.E6 = result.E6.GetValueOrDefault();
			return result;
		}

		/// <summary>
		/// Converts <see cref="IMotionTarget"/> to a KRL model position (<see cref="IKrlE6Pos"/>).
		/// </summary>
		/// <param name="value">Physical position represented as a <see cref="IMotionTarget"/>.</param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Pos ToKrlModelPos(this IMotionTarget value, bool setUnspecifiedToZero)
		{
			// The status and turn are read from the target itself, not from the target's frame
			// data.
			KrlE6Pos result = (KrlE6Pos)value.TargetMatrix.ToKrlModelPos(StatusAndTurn.FromTarget(value));
			double[] allJointValues = value.GetExternalJointValues();
			for (int i = 0; i < value.ExternalJointCount; i++)
			{
				SetExternalJointValue(result, i, allJointValues[i]);
			}
			if (!setUnspecifiedToZero)
			{
				return result;
			}

			result.E1 = result.E1.GetValueOrDefault();
			result.E2 = result.E2.GetValueOrDefault();
			result.E3 = result.E3.GetValueOrDefault();
			result.E4 = result.E4.GetValueOrDefault();
			result.E5 = result.E5.GetValueOrDefault();
			result.E6 = result.E6.GetValueOrDefault();
			return result;
		}

		/// <summary>
		/// Converts the given <see cref="IPositionFrame"/> to a KRL model <see cref="IKrlFrame"/>. Returns the correct KRL model based on the
		/// justification of the given <see cref="IPositionFrame"/>.
		/// </summary>
		/// <param name="value">Physical position represented as a <see cref="IPositionFrame"/>.</param>
		[Experimental]
		public static IKrlStruct ToKrlModelPoint(this IPositionFrame value)
		{
			PositionParts includeParts = value.GetPositionParts();
			return value.IsJointsPosition() ? value.ToKrlModelJoints(includeParts) : value.ToKrlModelPos(includeParts);
		}

		/// <summary>
		/// Converts an <see cref="IPositionFrame"/> in joint justification to a KRL model joints data (<see cref="IKrlE6Axis"/>).
		/// </summary>
		/// <param name="value">Physical joints represented with <see cref="IPositionFrame"/>.</param>
		/// <param name="includeParts">Specifies which parts are included in the output.</param>
		[Experimental]
		public static IKrlE6Axis ToKrlModelJoints(this IPositionFrame value, PositionParts includeParts)
		{
			// Status and Turn alone mean there is no axis part to keep, so null is returned just
			// as for None.
			if (includeParts == PositionParts.None || includeParts == (PositionParts.Status | PositionParts.Turn))
			{
				return null;
			}
			// When filtering the positions, we need to have all the parts because we cannot guarantee that
			// the indices of the external joints are zero-based in the input position.
			return (KrlE6Axis)value.ToJointValues()
				.ToKrlModelJoints(true)
				.FilterParts(includeParts);
		}

		/// <summary>
		/// Converts an <see cref="IPositionFrame"/> to a KRL model position (<see cref="IKrlE6Axis"/>).
		/// </summary>
		/// <param name="value">Physical position represented as a <see cref="IPositionFrame"/>.</param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Axis ToKrlModelJoints(this IPositionFrame value, bool setUnspecifiedToZero)
		{
			return value.ToJointValues().ToKrlModelJoints(setUnspecifiedToZero);
		}

		/// <summary>
		/// Converts an <see cref="IPositionFrame"/> in joint justification to a KRL model joints data (<see cref="IKrlE6Axis"/>).
		/// </summary>
		/// <param name="value">Physical joints represented with <see cref="IPositionFrame"/>.</param>
		/// <param name="frameData">Frame information.</param>
		/// <param name="includeParts">Specifies which parts are included in the output.</param>
		[Experimental]
		public static IKrlE6Axis ToKrlModelJoints(this IPositionFrame value, FrameData frameData, PositionParts includeParts)
		{
			if (includeParts == PositionParts.None)
			{
				return null;
			}

			// When filtering the positions, we need to have all the parts because we cannot guarantee that
			// the indices of the external joints are zero-based in the input position.
			return value.TransformationInReference.ToJointValues(value.ToStatusAndTurn(), frameData, value.Controller)
				.ToKrlModelJoints(true)
				.FilterParts(includeParts);
		}

		/// <summary>
		/// Converts an <see cref="IPositionFrame"/> in joint justification to a KRL model joints data (<see cref="IKrlE6Axis"/>).
		/// </summary>
		/// <param name="value">Physical joints represented with <see cref="IPositionFrame"/>.</param>
		/// <param name="frameData">Frame information.</param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Axis ToKrlModelJoints(this IPositionFrame value, FrameData frameData, bool setUnspecifiedToZero)
		{
			return value.TransformationInReference.ToJointValues(value.ToStatusAndTurn(), frameData, value.Controller).ToKrlModelJoints(setUnspecifiedToZero);
		}

		/// <summary>
		/// Converts a robot controller to a KRL model joints data (<see cref="IKrlE6Axis"/>).
		/// </summary>
		/// <param name="controller">Robot controller represented as a <see cref="IRobotController"/>.</param>
		[Experimental]
		public static IKrlE6Axis ToKrlModelJoints(this IRobotController controller)
		{
			KrlE6Axis result = new KrlE6Axis();
			for (int i = 0; i < controller.Joints.Count; i++)
			{
				IJoint joint = controller.Joints[i];
				SetJointValue(result, i, joint.Dof.Value);
			}
			for (int j = 0; j < controller.ExternalJoints.Count; j++)
			{
				IJoint externalJoint = controller.ExternalJoints[j];
				SetExternalJointValue(result, j, externalJoint.Dof.Value);
			}
			return result;
		}

		/// <summary>
		/// Converts a robot controller to a KRL model joints data (<see cref="IKrlE6Axis"/>).
		/// </summary>
		/// <param name="controller"><see cref="IRobotController"/>.</param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Axis ToKrlModelJoints(this IRobotController controller, bool setUnspecifiedToZero)
		{
			KrlE6Axis result = (KrlE6Axis)controller.ToKrlModelJoints();
			if (!setUnspecifiedToZero)
			{
				return result;
			}
			result.E1 = result.E1.GetValueOrDefault();
			result.E2 = result.E2.GetValueOrDefault();
			result.E3 = result.E3.GetValueOrDefault();
			result.E4 = result.E4.GetValueOrDefault();
			result.E5 = result.E5.GetValueOrDefault();
			result.E6 = result.E6.GetValueOrDefault();
			return result;
		}

		/// <summary>
		/// Converts <see cref="JointValues"/> to a KRL model joints data (<see cref="IKrlE6Axis"/>).
		/// </summary>
		/// <param name="value"><see cref="JointValues"/></param>
		/// <param name="setUnspecifiedToZero">Sets unspecified values to be zero.</param>
		[Experimental]
		public static IKrlE6Axis ToKrlModelJoints(this JointValues value, bool setUnspecifiedToZero)
		{
			KrlE6Axis result = new KrlE6Axis();
			for (int i = 0; i < value.RobotJoints.Count; i++)
			{
				double jointValue = value.RobotJoints[i];
				SetJointValue(result, i, jointValue);
			}
			for (int i = 0; i < value.ExternalJoints.Count; i++)
			{
				double jointValue = value.ExternalJoints[i];
				SetExternalJointValue(result, i, jointValue);
			}
			if (!setUnspecifiedToZero)
			{
				return result;
			}

			// Robot axes are defaulted too, because JointValues may hold fewer than six robot
			// joints.
			result.A1 = result.A1.GetValueOrDefault();
			result.A2 = result.A2.GetValueOrDefault();
			result.A3 = result.A3.GetValueOrDefault();
			result.A4 = result.A4.GetValueOrDefault();
			result.A5 = result.A5.GetValueOrDefault();
			result.A6 = result.A6.GetValueOrDefault();
			result.E1 = result.E1.GetValueOrDefault();
			result.E2 = result.E2.GetValueOrDefault();
			result.E3 = result.E3.GetValueOrDefault();
			result.E4 = result.E4.GetValueOrDefault();
			result.E5 = result.E5.GetValueOrDefault();
			result.E6 = result.E6.GetValueOrDefault();
			return result;
		}

		/// <summary>
		/// Converts a KRL model position (<see cref="IKrlFrame"/>) to a matrix in world space.
		/// </summary>
		/// <param name="position">KRL model position represented as a <see cref="IKrlFrame"/>.</param>
		[Experimental]
		public static StaticMatrix ToMatrix(this IKrlFrame position)
		{
			StaticMatrix result = default;
			// The reverse of ToKrlModelPos: missing parts become 0, so an empty record gives the
			// identity matrix at the origin.
			result.SetWPR(new Vector3(position.C.GetValueOrDefault(), position.B.GetValueOrDefault(), position.A.GetValueOrDefault()));
			result.SetP(new Vector3(position.X.GetValueOrDefault(), position.Y.GetValueOrDefault(), position.Z.GetValueOrDefault()));
			return result;
		}

		/// <summary>
		/// Converts a <see cref="IKrlFrame"/> to a <see cref="StatusAndTurn"/>.
		/// </summary>
		/// <param name="frame">KRL model position represented as a <see cref="IKrlFrame"/>.</param>
		[Experimental]
		public static StatusAndTurn ToStatusAndTurn(this IKrlFrame frame)
		{
			// Only IKrlPos and its subtypes carry S and T. A plain frame gives Undefined.
			return frame is IKrlPos krlPos ? StatusAndTurn.FromPosition(krlPos) : StatusAndTurn.Undefined;
		}

		/// <summary>
		/// Converts a <see cref="IRobotController"/> object to a <see cref="StatusAndTurn"/>.
		/// </summary>
		/// <param name="controller">Robot controller represented as a <see cref="IRobotController"/>.</param>
		[Experimental]
		public static StatusAndTurn ToStatusAndTurn(this IRobotController controller)
		{
			return StatusAndTurn.FromController(controller);
		}

		/// <summary>
		/// Converts a <see cref="IPositionFrame"/> to a <see cref="StatusAndTurn"/>.
		/// </summary>
		/// <param name="position">Physical position represented as a <see cref="IPositionFrame"/>.</param>
		[Experimental]
		public static StatusAndTurn ToStatusAndTurn(this IPositionFrame position)
		{
			return StatusAndTurn.FromPosition(position);
		}

		/// <summary>
		/// Converts a KRL model position (<see cref="IKrlFrame"/>) to a <see cref="PositionParts"/>. Specifies which parts an including KRL model position contains.
		/// </summary>
		/// <param name="frame">KRL model position represented as a <see cref="IKrlFrame"/>.</param>
		[Experimental]
		public static PositionParts ToPositionParts(this IKrlFrame frame)
		{
			PositionParts result = PositionParts.None;
			result |= frame.X.HasValue ? PositionParts.X : PositionParts.None;
			result |= frame.Y.HasValue ? PositionParts.Y : PositionParts.None;
			result |= frame.Z.HasValue ? PositionParts.Z : PositionParts.None;
			result |= frame.A.HasValue ? PositionParts.A : PositionParts.None;
			result |= frame.B.HasValue ? PositionParts.B : PositionParts.None;
			result |= frame.C.HasValue ? PositionParts.C : PositionParts.None;

			if (frame is IKrlPos pos)
			{
				result |= pos.S.HasValue ? PositionParts.Status : PositionParts.None;
				result |= pos.T.HasValue ? PositionParts.Turn : PositionParts.None;
			}

			if (frame is IKrlE3Pos e3pos)
			{
				result |= e3pos.E1.HasValue ? PositionParts.E1 : PositionParts.None;
				result |= e3pos.E2.HasValue ? PositionParts.E2 : PositionParts.None;
				result |= e3pos.E3.HasValue ? PositionParts.E3 : PositionParts.None;
			}

			if (frame is IKrlE6Pos e6pos)
			{
				result |= e6pos.E4.HasValue ? PositionParts.E4 : PositionParts.None;
				result |= e6pos.E5.HasValue ? PositionParts.E5 : PositionParts.None;
				result |= e6pos.E6.HasValue ? PositionParts.E6 : PositionParts.None;
			}
			return result;
		}

		/// <summary>
		/// Converts a KRL model axis (<see cref="IKrlAxis"/>) to a <see cref="PositionParts"/>. Specifies which parts an including KRL model axis contains.
		/// </summary>
		/// <param name="axes">KRL model axis represented as a <see cref="IKrlAxis"/>.</param>
		[Experimental]
		public static PositionParts ToPositionParts(this IKrlAxis axes)
		{
			PositionParts result = PositionParts.None;
			// A1..A6 are stored under the X..C flags, so one PositionParts mask serves both
			// positions and axes.
			result |= axes.A1.HasValue ? PositionParts.X : PositionParts.None;
			result |= axes.A2.HasValue ? PositionParts.Y : PositionParts.None;
			result |= axes.A3.HasValue ? PositionParts.Z : PositionParts.None;
			result |= axes.A4.HasValue ? PositionParts.A : PositionParts.None;
			result |= axes.A5.HasValue ? PositionParts.B : PositionParts.None;
			result |= axes.A6.HasValue ? PositionParts.C : PositionParts.None;

			// An axis record has no S or T, yet both flags are always set, so a FilterParts on
			// Status or Turn keeps nothing unwanted.
			result |= PositionParts.Status;
			result |= PositionParts.Turn;

			if (axes is IKrlE3Axis e3axes)
			{
				result |= e3axes.E1.HasValue ? PositionParts.E1 : PositionParts.None;
				result |= e3axes.E2.HasValue ? PositionParts.E2 : PositionParts.None;
				result |= e3axes.E3.HasValue ? PositionParts.E3 : PositionParts.None;
			}

			if (axes is IKrlE6Axis e6axes)
			{
				result |= e6axes.E4.HasValue ? PositionParts.E4 : PositionParts.None;
				result |= e6axes.E5.HasValue ? PositionParts.E5 : PositionParts.None;
				result |= e6axes.E6.HasValue ? PositionParts.E6 : PositionParts.None;
			}
			return result;
		}

		[Experimental]
		public static bool IsPalletizing(this IRobotController controller)
		{
			// True only when the controller exists and has an empty Configurations set. A null
			// controller or a null configuration list gives false.
			return controller?.Configurations?.Any() == false;
		}

		/// <summary>
		/// Converts the vector to a culture invariant KRL format string.
		/// </summary>
		[Experimental]
		public static string ToKrlString(this Vector3 vector, int roundDecimals)
		{
			// The invariant culture keeps the decimal point as '.', whatever the machine locale.
			return string.Format(CultureInfo.InvariantCulture, "X {0},Y {1}, Z {2}", Math.Round(vector.X, roundDecimals), Math.Round(vector.Y, roundDecimals), Math.Round(vector.Z, roundDecimals));
		}

		/// <summary>
		/// Converts a physical robot position, status and turn, and frame data to joint values
		/// </summary>
		/// <param name="transformationInReference">The <see cref="IVisualObject.TransformationInReference"/> corresponding to <paramref name="statusAndTurn"/></param>
		/// <param name="statusAndTurn">The status and turn in effect.</param>
		/// <param name="frameData">The frame data in effect.</param>
		/// <param name="robotController">The robot to which the joints to be calculated belong.</param>
		/// <returns>The robot and external joint values.</returns>
		[Experimental]
		public static JointValues ToJointValues(this StaticMatrix transformationInReference, StatusAndTurn statusAndTurn, FrameData frameData, IRobotController robotController)
		{
			using (IMotionTarget target = robotController.CreateTarget())
			{
                // Unlike FrameData.ToBaseName, Bases[index] and Tools[index] are indexed directly
                // here, so an out-of-range index throws.
                target.BaseName = frameData.BaseIndex == null ?            string.Empty: robotController.Bases[frameData.BaseIndex.Value].Name;
                target.ToolName = frameData.ToolIndex == null ? string.Empty : robotController.Tools[frameData.ToolIndex.Value].Name;
				target.ExternalTcp = frameData.IsExternalTcp;
				// The configuration is set before TargetMatrix, so the inverse solution is
				// computed in the status's configuration.
				target.CurrentConfiguration = statusAndTurn.Status.ToSimConfigurationIndex(robotController);
				target.UseJointValues = false;
				target.TargetMatrix = transformationInReference;
				// Turn adjustment is applied to the solved joints, with near-zero turns fixed.
				return target.ToJointValues().ToTurnAdjustedJoints(statusAndTurn.Turn, robotController, true);
			}

		}

		/// <summary>
		/// Converts <see cref="IMotionTarget"/> a to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IMotionTarget target)
		{
			return new JointValues(target);
		}

		/// <summary>
		/// Converts <see cref="IRobotController"/> to a <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IRobotController robotController)
		{
			return new JointValues(robotController);
		}


		/// <summary>
		/// Converts <see cref="IRobotController"/> to a <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IRobotController robotController, IEnumerable<double> allJointValues)
		{
			return new JointValues(allJointValues, robotController);
		}


		/// <summary>
		/// Converts Model E6AXIS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IKrlE6Axis e6Axis, IRobotController robotController)
		{
			return new JointValues(GetJoints(e6Axis, robotController.Joints.Count, robotController.ExternalJoints.Count), robotController);
		}

		/// <summary>
		/// Converts Model E6AXIS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IKrlE6Axis e6Axis, IMotionTarget target)
		{
			return new JointValues(GetJoints(e6Axis, target.InternalJointCount, target.ExternalJointCount), target.InternalJointCount);
		}


		/// <summary>
		/// Converts Internal E6AXIS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IE6Axis e6Axis, IRobotController robotController)
		{
			return new JointValues(GetJoints(e6Axis, robotController.Joints.Count, robotController.ExternalJoints.Count), robotController);
		}

		/// <summary>
		/// Converts Internal E6AXIS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IE6Axis e6Axis, IMotionTarget target)
		{
			return new JointValues(GetJoints(e6Axis, target.InternalJointCount, target.ExternalJointCount), target.InternalJointCount);
		}

		/// <summary>
		/// Converts Landalia model <see cref="IPositionFrame"/> position to <see cref="JointValues"/>. If <see cref="IPositionFrame"/> joints differ from robot joint counts, the last row is extended or shortened to the same lenght.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IPositionFrame position)
		{
			return new JointValues(position);
		}

		/// <summary>
		/// Converts Landalia model <see cref="IPositionFrame"/> position to <see cref="JointValues"/>. If <see cref="IPositionFrame"/> joints differ from robot joint counts, the last row is extended or shortened to the same lenght.
		/// </summary>
		[Experimental]
		public static JointValues ToJointValues(this IPositionFrame position, IRobotController robotController)
		{
			return new JointValues(position, robotController);
		}

		/// <summary>
		/// Converts e6axis to <see cref="JointValues"/>
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IKrlE6Axis e6Axis, IRobotController robotController)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Axis, robotController.ExternalJoints.Count));
		}


		/// <summary>
		/// Converts e6axis to <see cref="JointValues"/>
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IKrlE6Axis e6Axis, IMotionTarget target)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Axis, target.ExternalJointCount));
		}


		/// <summary>
		/// Converts Internal E6AXIS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IE6Axis e6Axis, IRobotController robotController)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Axis, robotController.ExternalJoints.Count));
		}


		/// <summary>
		/// Converts Internal E6AXIS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IE6Axis e6Axis, IMotionTarget target)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Axis, target.ExternalJointCount));
		}

		/// <summary>
		/// Converts Model E6POS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IKrlE6Pos e6Pos, IRobotController robotController)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Pos, robotController.ExternalJoints.Count));
		}


		/// <summary>
		/// Converts Model E6POS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IKrlE6Pos e6Pos, IMotionTarget target)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Pos, target.ExternalJointCount));
		}


		/// <summary>
		/// Converts Internal E6POS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IE6Pos e6Pos, IRobotController robotController)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Pos, robotController.ExternalJoints.Count));
		}


		/// <summary>
		/// Converts Internal E6POS data to <see cref="JointValues"/>.
		/// </summary>
		[Experimental]
		public static JointValues ToExternalJointValues(this IE6Pos e6Pos, IMotionTarget target)
		{
			return new JointValues(Array.Empty<double>(), GetExternalJoints(e6Pos, target.ExternalJointCount));
		}

		/// <summary>
		/// Converts joints to good completion with a turn.
		/// </summary>
		public static JointValues ToTurnAdjustedJoints(this JointValues joints, TurnByte turn, IRobotController robotController, bool fixNearZeroTurns)
		{
			// The joints are flattened as robot joints then external joints, adjusted for the turn
			// bits, and split again by the controller's joint counts.
			return new JointValues(turn.GetAdjustedJointValues(joints.AllJoints.ToArray(), robotController, fixNearZeroTurns), robotController);
		}

		/// <summary>
		/// Converts <see cref="FrameData"/> to <see cref="IKrlFDat"/>.
		/// </summary>
		/// <param name="frameData">The frame data to convert.</param>
		/// <returns>KRL model.</returns>
		[Experimental]
		public static IKrlFDat ToKrlModelFrameData(this FrameData frameData)
		{
			int baseIndex = frameData.ToBaseKrlIndex();
			int toolIndex = frameData.ToToolKrlIndex();

			string ipoFrame = frameData.IsExternalTcp ? "#TCP" : "#BASE";
			// Indices here are 1-based, with 0 meaning unset. Example: base index 2 becomes
			// BASE_NO 3. An external TCP maps to IPO_FRAME #TCP, otherwise #BASE.
			return KrlFDat.FromString($"{{ BASE_NO {baseIndex}, TOOL_NO {toolIndex}, IPO_FRAME {ipoFrame}, POINT2[] \" \"}}");
		}

		/// <summary>
		/// Converts current <see cref="IRobotController"/> Tool, Base frame and External TCP state to <see cref="IKrlFDat"/>
		/// </summary>
		[Experimental]
		public static IKrlFDat ToKrlModelFrameData(this IRobotController robotController)
		{
			return robotController.ToFrameData().ToKrlModelFrameData();
		}

		/// <summary>
		/// Converts Model <see cref="IKrlFDat"/> to <see cref="FrameData"/>.
		/// </summary>
		/// <param name="frameData">Frame-related information in Model format.</param>
		/// <returns><see cref="FrameData"/> object constructed from values of <paramref name="frameData"/>.</returns>
		[Experimental]
		public static FrameData ToFrameData(this IKrlFDat frameData)
		{
			// The reverse of ToKrlModelFrameData: number 0 becomes null, and n becomes index n-1.
			// Example: TOOL_NO 3 gives tool index 2.
			var toolIndex = frameData.ToolNumber != 0 ? frameData.ToolNumber - 1 : null;
			var baseIndex = frameData.BaseNumber != 0 ? frameData.BaseNumber - 1 : null;

			// The base type is not carried by the FDAT record, so it is always Unspecified here.
			return new FrameData(toolIndex, baseIndex, BaseType.Unspecified, frameData.IpoFrame == KrlIpoMode.Tcp);
		}

		/// <summary>
		/// Converts a tool, base and ExternalTCP related information in <see cref="IRobotController"/> to <see cref="FrameData"/>.
		/// </summary>
		/// <param name="robotController"><see cref="IRobotController"/> object containing the information.</param>
		/// <returns><see cref="FrameData"/> constructed from values of <paramref name="robotController"/>.</returns>
		[Experimental]
		public static FrameData ToFrameData(this IRobotController robotController)
		{
			return new FrameData(robotController.CurrentTool, robotController.CurrentBase, robotController.ExternalTcp, robotController);
		}

		/// <summary>
		/// Converts current Tool, Base and ExternalTCP data contained within the statement on Simulation into model data of current frame
		/// </summary>
		/// <param name="statement">The <see cref="ILanviTixFrameDataStatement"/></param>
		/// <returns>Description of the current frame</returns>
		[Experimental]
		public static FrameData ToFrameData(this ILanviTixFrameDataStatement statement)
		{
			return new FrameData(statement.CurrentTool, statement.CurrentBase, statement.CurrentExternalTcp, statement.GetRobotController());
		}

		/// <summary>
		/// Configures the statement according to the provided <see cref="FrameData"/>.
		/// </summary>
		/// <param name="statement">The <see cref="ILanviTixFrameDataStatement"/></param>
		/// <param name="frameData">The <see cref="FrameData"/> to configure the statement with</param>
		[Experimental]
		public static void SetFrameData(this ILanviTixFrameDataStatement statement, FrameData frameData)
		{
			IRobotController robotController = statement.GetRobotController();
			IRobotFrame tool = frameData.ToTool(robotController);
			// Each property is assigned only when it differs, so an unchanged statement is not
			// written to.
			if (statement.CurrentTool != tool)
			{
				statement.CurrentTool = tool;
			}
			IRobotFrame @base = frameData.ToBase(robotController);
			if (statement.CurrentBase != @base)
			{
				statement.CurrentBase = @base;
			}

			if (statement.CurrentExternalTcp != frameData.IsExternalTcp)
			{
				statement.CurrentExternalTcp = frameData.IsExternalTcp;
			}
		}

		/// <summary>
		/// Fills/Updates the <see cref="IPositionFrame"/> with data from <see cref="IKrlE6Pos"/> and manages (Updates) positions joint values.
		/// </summary>
		/// <param name="positionFrame"><see cref="IPositionFrame"/> instance to fill, overwritting previous content.</param>
		/// <param name="e6Pos">Position used to update of <see cref="IPositionFrame"/></param>
		/// <param name="frameData">Frame information for converting joint values to positions.</param>
		[Experimental]
		public static void FillPosition(this IPositionFrame positionFrame, IKrlE6Pos e6Pos, FrameData frameData)
		{
			// A null record is treated as empty, which means an identity pose, undefined status
			// and turn, and no position parts.
			if (e6Pos == null)
			{
				e6Pos = new KrlE6Pos();
			}
			Matrix matrixInReference = e6Pos.ToMatrix();
			StatusAndTurn statusAndTurn = e6Pos.ToStatusAndTurn();
			// Local function: the target it creates is disposed when the function returns, so the
			// joint values must be read inside it. It runs only when SetJoints enumerates its
			// result, after Configuration and TransformationInReference have been set.
			IEnumerable<double> GetTurnAdjustedJoints()
			{
				IRobotController robotController = positionFrame.Controller;
				using IMotionTarget target = robotController.CreateTarget();
				target.UseJointValues = false;
				target.TargetMode = TargetMode.AxisAngle;
				target.BaseName = GetBaseName(frameData, robotController);
				target.ToolName = GetToolName(frameData, robotController);
				target.ExternalTcp = frameData.IsExternalTcp;
				// Set after tool and base, so the matrix is read in them and not kept as the pose
				// in the previous frames.
				target.TargetMatrix = matrixInReference;
				double[] allJointValues = target.GetAllJointValues();
				// Turn adjusts the solved joints. The overload without fixNearZeroTurns is used
				// here, whereas Fill and ToJointValues pass true.
				return statusAndTurn.Turn.GetAdjustedJointValues(allJointValues, robotController);
			}

			// All position frames are configured by default to have an undefined value for the initial
			// static joint values. Update the position joints according to the FrameData given.
			positionFrame.Configuration = statusAndTurn.Status.ToSimConfigurationIndex(positionFrame.Controller);
			positionFrame.TransformationInReference = matrixInReference;
			// Robot joints are recomputed from the matrix and frame data. The other FillPosition
			// overload skips this step and leaves the existing joints as they were.
			positionFrame.SetJoints(GetTurnAdjustedJoints());
			positionFrame.SetExternalJoints(GetExternalJoints(e6Pos, positionFrame.Controller.ExternalJoints.Count));
			positionFrame.SetIsJointsPosition(false);
			// The record's filled parts are recorded, so later conversion can drop the parts that
			// were never set.
			positionFrame.SetPositionParts(e6Pos.ToPositionParts());
		}

		/// <summary>
		/// Fills the <see cref="IPositionFrame"/> with data from <see cref="IKrlE6Pos"/>.
		/// </summary>
		/// <param name="positionFrame"><see cref="IPositionFrame"/> instance to fill, overwritting previous content.</param>
		/// <param name="e6Pos">Position used to update of <see cref="IPositionFrame"/></param>
		[Experimental]
		public static void FillPosition(this IPositionFrame positionFrame, IKrlE6Pos e6Pos)
		{
			// Same null handling as the overload above. Robot joints are left as they were.
			if (e6Pos == null)
			{
				e6Pos = new KrlE6Pos();
			}
			Matrix matrix = e6Pos.ToMatrix();
			StatusAndTurn statusAndTurn = e6Pos.ToStatusAndTurn();

			positionFrame.Configuration = statusAndTurn.Status.ToSimConfigurationIndex(positionFrame.Controller);
			positionFrame.TransformationInReference = matrix;
			positionFrame.SetExternalJoints(GetExternalJoints(e6Pos, positionFrame.Controller.ExternalJoints.Count));
			positionFrame.SetIsJointsPosition(false);
			positionFrame.SetPositionParts(e6Pos.ToPositionParts());
		}

		/// <summary>
		/// Fills the <see cref="IPositionFrame"/> with data from <see cref="IKrlE6Axis"/>.
		/// </summary>
		/// <param name="positionFrame"><see cref="IPositionFrame"/> instance to fill, overwritting previous content.</param>
		/// <param name="e6Axis">Joints used to update <see cref="IPositionFrame"/></param>
		[Experimental]
		public static void FillPosition(this IPositionFrame positionFrame, IKrlE6Axis e6Axis)
		{
			// A null record gives all axes at 0, since GetJoints reads unset axes as 0.
			if (e6Axis == null)
			{
				e6Axis = new KrlE6Axis();
			}
			JointValues jointValues = e6Axis.ToJointValues(positionFrame.Controller);
			positionFrame.SetJoints(jointValues.RobotJoints);
			positionFrame.SetExternalJoints(jointValues.ExternalJoints);
			positionFrame.SetIsJointsPosition(true);
			// The world transform comes from forward kinematics of the joint values, and the out
			// parameter supplies the configuration index that is assigned next.
			positionFrame.TransformationInWorld = jointValues.TransformationInRobotWorld(positionFrame.Controller, out int configuration).ToSimWorld(positionFrame.Controller);
			positionFrame.Configuration = configuration;

			// Joints are set again after TransformationInWorld and Configuration are assigned.
			// Removing this second set is only safe if those setters are known to leave the joints
			// unchanged.
			positionFrame.SetJoints(jointValues.RobotJoints);
			positionFrame.SetExternalJoints(jointValues.ExternalJoints);
			positionFrame.SetPositionParts(e6Axis.ToPositionParts());
		}

		/// <summary>
		/// Changes the frame data of the given <paramref name="positionFrame"/> updating the coordinates of the robot.
		/// </summary>
		/// <param name="positionFrame">The <see cref="IPositionFrame"/> to change.</param>
		/// <param name="frameData">The <see cref="FrameData"/> to set the given <paramref name="positionFrame"/> to.</param>
		[Experimental]
		public static void ChangeFrameData(this IPositionFrame positionFrame, FrameData frameData)
		{
			IRobotController robotController = positionFrame.Controller;
			using IMotionTarget motion = robotController.CreateTarget();
			// The position is loaded with its old frame data, then the tool and base are switched.
			// The stored matrix is re-expressed in the new frame, with the same physical pose.
			motion.Fill(positionFrame);
			motion.ToolName = frameData.ToToolName(robotController);
			motion.BaseName = frameData.ToBaseName(robotController);
			motion.ExternalTcp = frameData.IsExternalTcp;
			positionFrame.TransformationInReference = motion.TargetMatrix;
			positionFrame.SetFrameDataInfo(frameData);
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> data with <see cref="IKrlE6Pos"/>.
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="e6Pos"><see cref="IKrlE6Pos"/> data used to fill.</param>
		/// <param name="frameData">Frame information for converting joint values to positions.</param>
		/// <param name="robotController">The <see cref="IRobotController"/></param>
		[Experimental]
		public static void Fill(this IMotionTarget target, IE6Pos e6Pos, FrameData frameData, IRobotController robotController)
		{
			Fill(target, e6Pos.ToKrlModelE6Pos(), frameData, robotController);
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> data with <see cref="IKrlE6Axis"/>.
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="e6Axis"><see cref="IKrlE6Axis"/> data used to fill.</param>
		/// <param name="frameData">Frame information for converting joint values to positions.</param>
		[Experimental]
		public static void Fill(this IMotionTarget target, IE6Axis e6Axis, FrameData frameData)
		{
			Fill(target, e6Axis.ToKrlModelE6Axis(), frameData);
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> data with <see cref="IKrlE6Pos"/>.
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="e6Pos"><see cref="IKrlE6Pos"/> data used to fill.</param>
		/// <param name="frameData">Frame information for converting joint values to positions.</param>
		/// <param name="robotController">The <see cref="IRobotController"/></param>
		[Experimental]
		public static void Fill(this IMotionTarget target, IKrlE6Pos e6Pos, FrameData frameData, IRobotController robotController)
		{
			// Frame data goes in first, so the tool and base are in effect before the matrix is
			// applied. The target's current joints are then written back with UseJointValues set
			// to true before TargetMatrix switches to Cartesian.
			target.Fill(frameData);
			target.Fill(target.ToJointValues());

			Matrix matrix = e6Pos.ToMatrix();
			target.TargetMatrix = matrix;
			// Missing E values become 0, and only as many as the target has external joints. Any
			// value beyond ExternalJointCount is dropped.
			target.FillExternalJoints(e6Pos.ToExternalJointValues(target));

			// Try to specify only the Configuration index (S)
			StatusAndTurn statusAndTurn = e6Pos.ToStatusAndTurn();
			// An undefined status keeps the target's current configuration and does not force a
			// new one.
			if (!statusAndTurn.Status.IsUndefined)
			{
				target.CurrentConfiguration = statusAndTurn.Status.ToSimConfigurationIndex(robotController);
			}

			// Now specify the full transformation to ensure the T (turn) part is honoured.
			target.TargetMatrix = matrix;

			target.MotionType = MotionType.Joint;

			// This should be done before the Turn. If the Turn part is defined it has to re-calculate the joints.
			if (!statusAndTurn.Turn.IsUndefined)
			{
				target.MotionType = MotionType.Joint;

				// With fixNearZeroTurns true, the solved joints are shifted to match the turn
				// bits, then written back as explicit joint values.
				IList<double> adjustedJoints = statusAndTurn.Turn.GetAdjustedJointValues(target.GetAllJointValues(), robotController, true);
				target.UseJointValues = true;
				target.SetAllJointValues(adjustedJoints);
			}
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> data with <see cref="IKrlE6Axis"/>.
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="e6Axis"><see cref="IKrlE6Axis"/> data used to fill.</param>
		/// <param name="frameData">Frame information for converting joint values to positions.</param>
		[Experimental]
		public static void Fill(this IMotionTarget target, IKrlE6Axis e6Axis, FrameData frameData)
		{
			target.Fill(frameData);
			target.Fill(e6Axis.ToJointValues(target));
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> data with <see cref="JointValues"/>.
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="jointValues"><see cref="JointValues"/> data used to fill.</param>
		[Experimental]
		public static void Fill(this IMotionTarget target, JointValues jointValues)
		{
			target.UseJointValues = true;
			target.SetAllJointValues(jointValues.AllJoints);
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> with <see cref="FrameData"/> information.
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="frameData">Frame information used to fill.</param>
		[Experimental]
		public static void Fill(this IMotionTarget target, FrameData frameData)
		{
			target.ToolName = frameData.ToToolName(target);
			target.BaseName = frameData.ToBaseName(target);
			target.ExternalTcp = frameData.IsExternalTcp;
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> data with <see cref="IPositionFrame"/>
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="position"><see cref="IPositionFrame"/> data used to fill.</param>
		[Experimental]
		public static void Fill(this IMotionTarget target, IPositionFrame position)
		{
			// Create a FrameData to resume from the current state of the PTP/LIN/CIRC block
			FrameData frameData = position.TryGetFrameDataInfo(true, out FrameData currentFrameData) ? currentFrameData : FrameData.World;
			if (position.IsJointsPosition())
			{
				target.Fill(position.ToKrlModelJoints(true), frameData);
			}
			else
			{
				// Unset parts become 0 before filling, so the target always gets a full pose.
				target.Fill(position.ToKrlModelPos(true),  frameData, position.Controller);
			}
		}

		/// <summary>
		/// Fills <see cref="IMotionTarget"/> data with <see cref="JointValues"/>.
		/// </summary>
		/// <param name="target"><see cref="IMotionTarget"/> to fill.</param>
		/// <param name="jointValues"><see cref="JointValues"/> data used to fill.</param>
		[Experimental]
		public static void FillExternalJoints(this IMotionTarget target, JointValues jointValues)
		{
			target.UseJointValues = true;
			target.SetExternalJointValues(jointValues.ExternalJoints);
		}

		/// <summary>
		/// Converts <see cref="FrameData"/>'s tool index to <see cref="IRobotFrame"/> object.
		/// </summary>
		/// <param name="frameData">Frame data containing the tool index</param>
		/// <param name="controller">Robot controller containing the base.</param>
		/// <returns></returns>
		[Experimental]
		public static IRobotFrame ToTool(this FrameData frameData, IRobotController controller)
		{
			if (frameData.ToolIndex != null)
			{
				return controller.Tools[frameData.ToolIndex.Value];
			}
			return null;
		}

		/// <summary>
		/// Converts  <see cref="FrameData"/>'s tool index to the string name of tool.
		/// </summary>
		/// <param name="frameData">Frame data containing the tool index.</param>
		/// <param name="target"><see cref="IMotionTarget"/> containing the tools list.</param>
		/// <returns></returns>
		[Experimental]
		public static string ToToolName(this FrameData frameData, IMotionTarget target)
		{
			if (frameData.ToolIndex == null)
			{
				return string.Empty;
			}
			// Expected Tools list size of 0 or small, no need for sparse lookup.
			return target.NamedTools.Skip(frameData.ToolIndex.Value).First();
		}

		/// <summary>
		/// Converts  <see cref="FrameData"/>'s tool index to the string name of tool.
		/// </summary>
		/// <param name="frameData">Frame data containing the tool index.</param>
		/// <param name="robotController">Robot controller containing the tools.</param>
		/// <returns></returns>
		[Experimental]
		public static string ToToolName(this FrameData frameData, IRobotController robotController)
		{
			return frameData.ToTool(robotController)?.Name ?? string.Empty;
		}

		/// <summary>
		/// Converts <see cref="FrameData"/>'s tool index to the KRL index format.
		/// </summary>
		/// <param name="frameData">Frame data containing the tool index.</param>
		/// <returns>0 if the tool index is not defined. >=1 for a 0-based tool index.</returns>
		[Experimental]
		public static int ToToolKrlIndex(this FrameData frameData)
		{
			// Lifted arithmetic: null + 1 stays null and then falls back to 0. Example: index 0
			// gives 1, unset gives 0.
			return frameData.ToolIndex + 1 ?? 0;
		}

		/// <summary>
		/// Converts  <see cref="FrameData"/>'s base index to <see cref="IRobotFrame"/>.
		/// </summary>
		/// <param name="frameData">Frame data containing the base index.</param>
		/// <param name="controller">Robot controller containing the base.</param>
		/// <returns></returns>
		[Experimental]
		public static IRobotFrame ToBase(this FrameData frameData, IRobotController controller)
		{
			if (frameData.BaseIndex != null)
			{
				return controller.Bases[frameData.BaseIndex.Value];
			}
			return null;
		}

		/// <summary>
		/// Converts  <see cref="FrameData"/>'s base index to the string name of base.
		/// </summary>
		/// <param name="frameData">Frame data containing the base index.</param>
		/// <param name="target"><see cref="IMotionTarget"/> containing the bases list.</param>
		/// <returns></returns>
		[Experimental]
		public static string ToBaseName(this FrameData frameData, IMotionTarget target)
		{
			if (frameData.BaseIndex == null)
			{
				return string.Empty;
			}
			// Expected Bases list size of 0 or small, no need for sparse lookup.
			return target.NamedBases.Skip(frameData.BaseIndex.Value).First();
		}

		/// <summary>
		/// Converts  <see cref="FrameData"/>'s base index to the string name of base.
		/// </summary>
		/// <param name="frameData">Frame data containing the base index.</param>
		/// <param name="robotController">Robot controller containing the bases.</param>
		/// <returns></returns>
		[Experimental]
		public static string ToBaseName(this FrameData frameData, IRobotController robotController)
		{
			return frameData.ToBase(robotController)?.Name ?? string.Empty;
		}

		/// <summary>
		/// Converts <see cref="FrameData"/>'s base index to the KRL index format.
		/// </summary>
		/// <param name="frameData">Frame data containing the base index.</param>
		/// <returns>0 if the base index is not defined. >=1 for a 0-based base index.</returns>
		[Experimental]
		public static int ToBaseKrlIndex(this FrameData frameData)
		{
			// Same rule as ToToolKrlIndex: a 0-based index n gives n+1, and unset gives 0.
			return frameData.BaseIndex + 1 ?? 0;
		}

		/// <summary>
		/// Gets important details about the given <see cref="IRobotFrame"/>. See also
		/// <see cref="FrameData.IsWorkpiecePositioner"/>, <see cref="IRobotController.IsWorkpiecePositioner(IReferenceFrame)"/>.
		/// </summary>
		/// <param name="positionFrame">The <see cref="IRobotFrame"/></param>
		/// <returns>The <see cref="BaseType"/></returns>
		public static BaseType GetBaseType(this IRobotFrame positionFrame)
		{
			// Checks run in order, and each early return is BaseType.World except the last two.
			// LinkedKinematic wins over ExternalKinematic.
			if (!positionFrame.IsBaseFrame)
			{
				// World or Work
				return BaseType.World;
			}
			if (!positionFrame.IsAttachedToKssKinematic(out ISimComponent rootAttachment))
			{
				// World or Work Fixed base
				return BaseType.World;
			}
			if (!(positionFrame.Behavior is IRobotController originalController))
			{
				// Not a base frame.
				return BaseType.World;
			}
			// A base whose owning controller differs from the root controller of its attachment
			// counts as linked.
			if (originalController != rootAttachment.GetRootRobotController())
			{
				// In two-arm robots not the robot controller it is attached to (hence a linked kinematic).
				return BaseType.LinkedKinematic;
			}
			if (rootAttachment.IsWorkpiecePositioner(originalController))
			{
				return BaseType.ExternalKinematic;
			}
			return BaseType.World;
		}

		/// <summary>
		/// Updates the given <see cref="JointValues"/> according to the given KRL E6 axis position.
		/// </summary>
		/// <remarks>
		/// Any unspecified part in <paramref name="position"/> will not affect the returned <see cref="JointValues"/>.
		/// For example, if <paramref name="position"/> does not have the B specified, then the B joint
		/// in the result <see cref="JointValues"/> will be what it was in the given <paramref name="jointValues"/>,
		/// irrespective of what it was in the given <paramref name="position"/>.
		/// </remarks>
		/// <param name="jointValues">The <see cref="JointValues"/> to update.</param>
		/// <param name="position">The axis to update to.</param>
		/// <returns>A new <see cref="JointValues"/> objects with the changes of the given <paramref name="position"/>.</returns>
		public static JointValues UpdateJointValues(this JointValues jointValues, IKrlAxis position)
		{
			// Copies are made, so the input JointValues is never modified.
			List<double> robotJoints = jointValues.RobotJoints.ToList();
			List<double> externalJoints = jointValues.ExternalJoints.ToList();

			UpdateRobotJoints(robotJoints, position);
			UpdateExternalJoints(externalJoints, position);

			return new JointValues(robotJoints, externalJoints);
		}

		/// <summary>
		/// Updates the given <see cref="JointValues"/> by the given KRL E3-POS position with only external joint values.
		/// </summary>
		/// <remarks>
		/// Any unspecified part in <paramref name="position"/> will not affect the returned <see cref="JointValues"/>.
		/// For example, if <paramref name="position"/> does not have the A specified, then the A joint
		/// in the result <see cref="JointValues"/> will be what it was in the given <paramref name="jointValues"/>,
		/// irrespective of what it was in the given <paramref name="position"/>.
		/// </remarks>
		/// <param name="jointValues">The <see cref="JointValues"/> to update.</param>
		/// <param name="position">The frame to update to.</param>
		/// <returns>A new <see cref="JointValues"/> objects with the changes of the given <paramref name="position"/>.</returns>
		public static JointValues UpdateExternalJointValues(this JointValues jointValues, IKrlFrame position)
		{
			List<double> robotJoints = jointValues.RobotJoints.ToList();
			List<double> externalJoints = jointValues.ExternalJoints.ToList();

			UpdateExternalJoints(externalJoints, position);

			return new JointValues(robotJoints, externalJoints);
		}

		/// <summary>
		/// Makes unset parts of this value equal to their respective counterparts in the given <paramref name="destination"/>.
		/// </summary>
		/// <param name="from">The origin to override destination.</param>
		/// <param name="destination">The destination to override.</param>
		public static void MergeInto(this IKrlStruct from, IKrlStruct destination)
		{
			// Only non-null members are copied, so null in from never clears a value in
			// destination. Despite the summary, the values flow from from into destination.
			foreach (KeyValuePair<string, object> member in from)
			{
				if (member.Value != null)
				{
					destination[member.Key] = member.Value;
				}
			}
		}

		/// <summary>
		/// Filters sections of a position represented with <see cref="IKrlE6Pos"/> according to the selected values in the given <see cref="PositionParts"/>.
		/// </summary>
		public static IKrlE6Pos FilterParts(this IKrlE6Pos position, PositionParts includeParts)
		{
			// With All the same instance is returned, not a copy. Any other mask builds a new
			// record in which each excluded part is null.
			if (includeParts == PositionParts.All)
			{
				return position;
			}
			return new KrlE6Pos()
			{
				X = includeParts.HasFlag(PositionParts.X) ? position.X : null,
				Y = includeParts.HasFlag(PositionParts.Y) ? position.Y : null,
				Z = includeParts.HasFlag(PositionParts.Z) ? position.Z : null,
				A = includeParts.HasFlag(PositionParts.A) ? position.A : null,
				B = includeParts.HasFlag(PositionParts.B) ? position.B : null,
				C = includeParts.HasFlag(PositionParts.C) ? position.C : null,
				S = includeParts.HasFlag(PositionParts.Status) ? position.S : null,
				T = includeParts.HasFlag(PositionParts.Turn) ? position.T : null,
				E1 = includeParts.HasFlag(PositionParts.E1) ? position.E1 : null,
				E2 = includeParts.HasFlag(PositionParts.E2) ? position.E2 : null,
				E3 = includeParts.HasFlag(PositionParts.E3) ? position.E3 : null,
				E4 = includeParts.HasFlag(PositionParts.E4) ? position.E4 : null,
				E5 = includeParts.HasFlag(PositionParts.E5) ? position.E5 : null,
				E6 = includeParts.HasFlag(PositionParts.E6) ? position.E6 : null,
			};
		}

		/// <summary>
		/// Filters sections of a position represented with <see cref="IKrlE6Axis"/> according to the selected values in the given <see cref="PositionParts"/>.
		/// </summary>
		public static IKrlE6Axis FilterParts(this IKrlE6Axis position, PositionParts includeParts)
		{
			if (includeParts == PositionParts.All)
			{
				return position;
			}
			// Axis parts reuse the Cartesian flags in order: A1..A6 map to X, Y, Z, A, B, C.
			// ToPositionParts(IKrlAxis) uses the same mapping.
			return new KrlE6Axis()
			{
				A1 = includeParts.HasFlag(PositionParts.X) ? position.A1 : null,
				A2 = includeParts.HasFlag(PositionParts.Y) ? position.A2 : null,
				A3 = includeParts.HasFlag(PositionParts.Z) ? position.A3 : null,
				A4 = includeParts.HasFlag(PositionParts.A) ? position.A4 : null,
				A5 = includeParts.HasFlag(PositionParts.B) ? position.A5 : null,
				A6 = includeParts.HasFlag(PositionParts.C) ? position.A6 : null,
				E1 = includeParts.HasFlag(PositionParts.E1) ? position.E1 : null,
				E2 = includeParts.HasFlag(PositionParts.E2) ? position.E2 : null,
				E3 = includeParts.HasFlag(PositionParts.E3) ? position.E3 : null,
				E4 = includeParts.HasFlag(PositionParts.E4) ? position.E4 : null,
				E5 = includeParts.HasFlag(PositionParts.E5) ? position.E5 : null,
				E6 = includeParts.HasFlag(PositionParts.E6) ? position.E6 : null,
			};
		}

		private static double? RoundNullable(double? value, int digits)
		{
			if (!value.HasValue)
			{
				return null;
			}
			return Math.Round(value.Value, digits);
		}

		private static void UpdateRobotJoints(List<double> joints, IKrlAxis position)
		{
			// Each axis is written only if it has a value and the list is long enough. Extra axes
			// are ignored, and missing ones keep the old joint.
			if (position.A1.HasValue && joints.Count >= 1)
			{
				joints[0] = position.A1.Value;
			}
			if (position.A2.HasValue && joints.Count >= 2)
			{
				joints[1] = position.A2.Value;
			}
			if (position.A3.HasValue && joints.Count >= 3)
			{
				joints[2] = position.A3.Value;
			}
			if (position.A4.HasValue && joints.Count >= 4)
			{
				joints[3] = position.A4.Value;
			}
			if (position.A5.HasValue && joints.Count >= 5)
			{
				joints[4] = position.A5.Value;
			}
			if (position.A6.HasValue && joints.Count >= 6)
			{
				joints[5] = position.A6.Value;
			}
		}

		private static void UpdateExternalJoints(List<double> externalJoints, IKrlAxis position)
		{
			// A plain axis record has no E parts, so the external joints stay unchanged. E4..E6
			// are read only for E6 records.
			if (!(position is IKrlE3Axis e3axis))
			{
				return;
			}
			if (e3axis.E1.HasValue && externalJoints.Count >= 1)
			{
				externalJoints[0] = e3axis.E1.Value;
			}
			if (e3axis.E2.HasValue && externalJoints.Count >= 2)
			{
				externalJoints[1] = e3axis.E2.Value;
			}
			if (e3axis.E3.HasValue && externalJoints.Count >= 3)
			{
				externalJoints[2] = e3axis.E3.Value;
			}

			if (!(position is IKrlE6Axis e6axis))
			{
				return;
			}
			if (e6axis.E4.HasValue && externalJoints.Count >= 4)
			{
				externalJoints[3] = e6axis.E4.Value;
			}
			if (e6axis.E5.HasValue && externalJoints.Count >= 5)
			{
				externalJoints[4] = e6axis.E5.Value;
			}
			if (e6axis.E6.HasValue && externalJoints.Count >= 6)
			{
				externalJoints[5] = e6axis.E6.Value;
			}
		}

		private static void UpdateExternalJoints(List<double> externalJoints, IKrlFrame position)
		{
			// Same rule for positions: E1..E3 are read only from E3 records and E4..E6 only from
			// E6 records. Slots past the list length are skipped.
			if (!(position is IKrlE3Pos e3pos))
			{
				return;
			}
			if (e3pos.E1.HasValue && externalJoints.Count >= 1)
			{
				externalJoints[0] = e3pos.E1.Value;
			}
			if (e3pos.E2.HasValue && externalJoints.Count >= 2)
			{
				externalJoints[1] = e3pos.E2.Value;
			}
			if (e3pos.E3.HasValue && externalJoints.Count >= 3)
			{
				externalJoints[2] = e3pos.E3.Value;
			}

			if (!(position is IKrlE6Pos e6pos))
			{
				return;
			}
			if (e6pos.E4.HasValue && externalJoints.Count >= 4)
			{
				externalJoints[3] = e6pos.E4.Value;
			}
			if (e6pos.E5.HasValue && externalJoints.Count >= 5)
			{
				externalJoints[4] = e6pos.E5.Value;
			}
			if (e6pos.E6.HasValue && externalJoints.Count >= 6)
			{
				externalJoints[5] = e6pos.E6.Value;
			}
		}

		private static IEnumerable<double> GetExternalJoints(IKrlE6Pos e6Pos, int externalJointsCount)
		{
			// Yields exactly min(count, 6) values, with unset parts read as 0. Example: count 2
			// with E1=5 and E2 unset gives [5, 0].
			if (externalJointsCount > 0)
			{
				yield return e6Pos.E1 ?? 0;
			}
			if (externalJointsCount > 1)
			{
				yield return e6Pos.E2 ?? 0;
			}
			if (externalJointsCount > 2)
			{
				yield return e6Pos.E3 ?? 0;
			}
			if (externalJointsCount > 3)
			{
				yield return e6Pos.E4 ?? 0;
			}
			if (externalJointsCount > 4)
			{
				yield return e6Pos.E5 ?? 0;
			}
			if (externalJointsCount > 5)
			{
				yield return e6Pos.E6 ?? 0;
			}
		}

		private static IEnumerable<double> GetExternalJoints(IE6Pos e6Pos, int externalJointsCount)
		{
			if (externalJointsCount > 0)
			{
				yield return e6Pos.E1 ?? 0;
			}
			if (externalJointsCount > 1)
			{
				yield return e6Pos.E2 ?? 0;
			}
			if (externalJointsCount > 2)
			{
				yield return e6Pos.E3 ?? 0;
			}
			if (externalJointsCount > 3)
			{
				yield return e6Pos.E4 ?? 0;
			}
			if (externalJointsCount > 4)
			{
				yield return e6Pos.E5 ?? 0;
			}
			if (externalJointsCount > 5)
			{
				yield return e6Pos.E6 ?? 0;
			}
		}

		private static IEnumerable<double> GetExternalJoints(IKrlE6Axis e6Axis, int externalJointsCount)
		{
			if (externalJointsCount > 0)
			{
				yield return e6Axis.E1 ?? 0;
			}
			if (externalJointsCount > 1)
			{
				yield return e6Axis.E2 ?? 0;
			}
			if (externalJointsCount > 2)
			{
				yield return e6Axis.E3 ?? 0;
			}
			if (externalJointsCount > 3)
			{
				yield return e6Axis.E4 ?? 0;
			}
			if (externalJointsCount > 4)
			{
				yield return e6Axis.E5 ?? 0;
			}
			if (externalJointsCount > 5)
			{
				yield return e6Axis.E6 ?? 0;
			}
		}

		private static IEnumerable<double> GetExternalJoints(IE6Axis e6Axis, int externalJointsCount)
		{
			if (externalJointsCount > 0)
			{
				yield return e6Axis.E1 ?? 0;
			}
			if (externalJointsCount > 1)
			{
				yield return e6Axis.E2 ?? 0;
			}
			if (externalJointsCount > 2)
			{
				yield return e6Axis.E3 ?? 0;
			}
			if (externalJointsCount > 3)
			{
				yield return e6Axis.E4 ?? 0;
			}
			if (externalJointsCount > 4)
			{
				yield return e6Axis.E5 ?? 0;
			}
			if (externalJointsCount > 5)
			{
				yield return e6Axis.E6 ?? 0;
			}
		}

		private static IEnumerable<double> GetJoints(IKrlE6Axis e6Axis, int robotJointsCount, int externalJointsCount)
		{
			// Robot axes come first, then external ones, each capped at 6 and with unset parts
			// read as 0. Example: counts (6, 1) give 7 values.
			if (robotJointsCount > 0)
			{
				yield return e6Axis.A1 ?? 0;
			}
			if (robotJointsCount > 1)
			{
				yield return e6Axis.A2 ?? 0;
			}
			if (robotJointsCount > 2)
			{
				yield return e6Axis.A3 ?? 0;
			}
			if (robotJointsCount > 3)
			{
				yield return e6Axis.A4 ?? 0;
			}
			if (robotJointsCount > 4)
			{
				yield return e6Axis.A5 ?? 0;
			}
			if (robotJointsCount > 5)
			{
				yield return e6Axis.A6 ?? 0;
			}
			if (externalJointsCount > 0)
			{
				yield return e6Axis.E1 ?? 0;
			}
			if (externalJointsCount > 1)
			{
				yield return e6Axis.E2 ?? 0;
			}
			if (externalJointsCount > 2)
			{
				yield return e6Axis.E3 ?? 0;
			}
			if (externalJointsCount > 3)
			{
				yield return e6Axis.E4 ?? 0;
			}
			if (externalJointsCount > 4)
			{
				yield return e6Axis.E5 ?? 0;
			}
			if (externalJointsCount > 5)
			{
				yield return e6Axis.E6 ?? 0;
			}
		}

		private static IEnumerable<double> GetJoints(IE6Axis e6Axis, int robotJointsCount, int externalJointsCount)
		{
			if (robotJointsCount > 0)
			{
				yield return e6Axis.A1 ?? 0;
			}
			if (robotJointsCount > 1)
			{
				yield return e6Axis.A2 ?? 0;
			}
			if (robotJointsCount > 2)
			{
				yield return e6Axis.A3 ?? 0;
			}
			if (robotJointsCount > 3)
			{
				yield return e6Axis.A4 ?? 0;
			}
			if (robotJointsCount > 4)
			{
				yield return e6Axis.A5 ?? 0;
			}
			if (robotJointsCount > 5)
			{
				yield return e6Axis.A6 ?? 0;
			}
			if (externalJointsCount > 0)
			{
				yield return e6Axis.E1 ?? 0;
			}
			if (externalJointsCount > 1)
			{
				yield return e6Axis.E2 ?? 0;
			}
			if (externalJointsCount > 2)
			{
				yield return e6Axis.E3 ?? 0;
			}
			if (externalJointsCount > 3)
			{
				yield return e6Axis.E4 ?? 0;
			}
			if (externalJointsCount > 4)
			{
				yield return e6Axis.E5 ?? 0;
			}
			if (externalJointsCount > 5)
			{
				yield return e6Axis.E6 ?? 0;
			}
		}

		private static void SetExternalJointValue(KrlE6Axis axis, int index, double value)
		{
			// Indices past 5 are dropped silently, since a KRL record holds at most six external
			// axes.
			switch (index)
			{
				case 0:
					axis.E1 = value;
					break;
				case 1:
					axis.E2 = value;
					break;
				case 2:
					axis.E3 = value;
					break;
				case 3:
					axis.E4 = value;
					break;
				case 4:
					axis.E5 = value;
					break;
				case 5:
					axis.E6 = value;
					break;
				default:
					break;
			}
		}

		private static void SetExternalJointValue(KrlE6Pos pos, int index, double value)
		{
			switch (index)
			{
				case 0:
					pos.E1 = value;
					break;
				case 1:
					pos.E2 = value;
					break;
				case 2:
					pos.E3 = value;
					break;
				case 3:
					pos.E4 = value;
					break;
				case 4:
					pos.E5 = value;
					break;
				case 5:
					pos.E6 = value;
					break;
				default:
					break;
			}
		}

		private static void SetJointValue(KrlAxis axis, int index, double value)
		{
			// Robot joints past the sixth are dropped silently.
			switch (index)
			{
				case 0:
					axis.A1 = value;
					break;
				case 1:
					axis.A2 = value;
					break;
				case 2:
					axis.A3 = value;
					break;
				case 3:
					axis.A4 = value;
					break;
				case 4:
					axis.A5 = value;
					break;
				case 5:
					axis.A6 = value;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// An unset tool index or one at or past Tools.Count yields an empty name instead of
		/// throwing. Example: index 3 with two tools gives "".
		/// </summary>
		private static string GetToolName(FrameData frameData, IRobotController controller)
		{
			if (!frameData.ToolIndex.HasValue)
			{
				return string.Empty;
			}
			IList<IRobotFrame> tools = controller.Tools;
			if (tools.Count <= frameData.ToolIndex.Value)
			{
				return string.Empty;
			}
			return tools[frameData.ToolIndex.Value].Name;
		}

		/// <summary>
		/// Mirrors GetToolName: an unset or out-of-range base index yields an empty name instead of
		/// throwing, unlike ToBase, whose Bases[index] is not range-checked.
		/// </summary>
		private static string GetBaseName(FrameData frameData, IRobotController controller)
		{
			if (!frameData.BaseIndex.HasValue)
			{
				return string.Empty;
			}
			IList<IRobotFrame> bases = controller.Bases;
			if (bases.Count <= frameData.BaseIndex.Value)
			{
				return string.Empty;
			}
			return bases[frameData.BaseIndex.Value].Name;
		}
	}
}
