namespace LanviTix.ProgrammingCore.Conversion
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using BelneVel.KrlInterpreter.MotionExecution;
    using BelneVel.KrlInterpreter.MotionExecution.Types;
    using TelveVo.Create3D;
    using TelveVo.Create3D.Rrs;
    using TelveVo.Create3D.Rrs.Landalia;
    using ConversionTypes = BelneVel.KrlInterpreter.MotionExecution.Types;
    using JointType = TelveVo.Create3D.JointType;

    /// <summary>
    /// Defines helper methods to convert between KRL and VC types.
    /// </summary>
    public static class MotionConversionExtensions
    {
        /// <summary>
        /// Converts a KRL flyby qualifier into a VC representation.
        /// </summary>
        /// <param name="value">The KRL representation.</param>
        /// <returns>A VC representation.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="value"/> is out of range.
        /// </exception>
        public static int ToVcFlybyQualifier(this ApproximationCriteria value)
        {
            switch (value)
            {
                case ApproximationCriteria.None:
                    return 0;

                case ApproximationCriteria.Point:
                    return LandaliaFlybyQualifier.C_PTP;

                case ApproximationCriteria.Distance:
                    return LandaliaFlybyQualifier.C_DIS;

                case ApproximationCriteria.Orientation:
                    return LandaliaFlybyQualifier.C_ORI;

                case ApproximationCriteria.Velocity:
                    return LandaliaFlybyQualifier.C_VEL;

                case ApproximationCriteria.Spline:
                    return LandaliaFlybyQualifier.C_SPL;

                case ApproximationCriteria.Cp:
                    // Cp has no named LandaliaFlybyQualifier constant in this mapping, so it is passed
                    // through as the raw qualifier value 6.
                    return 6;

                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        /// <summary>
        /// Converts a KRL constness option into a VC representation.
        /// </summary>
        /// <param name="orientationType">The KRL representation.</param>
        /// <returns>A VC representation.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="orientationType"/> is out of range.
        /// </exception>
        public static int ToVcLandaliaOrientationConstnessOption(this ConversionTypes.OrientationType orientationType)
        {
            switch (orientationType)
            {
                // An unset KRL orientation type is treated as variable orientation.
                case ConversionTypes.OrientationType.Unset:
                    return LandaliaOrientationConstnessOption.Var;

                case ConversionTypes.OrientationType.Constant:
                    return LandaliaOrientationConstnessOption.Const;

                case ConversionTypes.OrientationType.Joint:
                    return LandaliaOrientationConstnessOption.Joint;

                // Direction orientation maps to the VC option that ignores orientation.
                case ConversionTypes.OrientationType.Direction:
                    return LandaliaOrientationConstnessOption.Ignore;

                default:
                    throw new ArgumentOutOfRangeException(nameof(orientationType), orientationType, null);
            }
        }

        /// <summary>
        /// Converts a KRL target type into a VC representation.
        /// </summary>
        /// <param name="targetType">The KRL target type.</param>
        /// <returns>A VC representation.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="targetType"/> is out of range.
        /// </exception>
        public static int ToVcRrsTargetType(this ConversionTypes.TargetType targetType)
        {
            switch (targetType)
            {
                // Base- and tool-relative KRL targets both map to the same object-relative VC
                // target type; the distinction between base and tool is not kept.
                case ConversionTypes.TargetType.Absolute:
                    return RrsTargetType.AbsoluteWrtObject;

                case ConversionTypes.TargetType.Base:
                case ConversionTypes.TargetType.Tool:
                    return RrsTargetType.RelativeWrtObject;

                case ConversionTypes.TargetType.Last:
                    return RrsTargetType.RelativeWrtLast;

                default:
                    throw new ArgumentOutOfRangeException(nameof(targetType), targetType, null);
            }
        }

        /// <summary>
        /// Gets a simulation component from a KRL MECHTYPE.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="mechType">The KRL MECHTYPE.</param>
        /// <returns>A simulation component.</returns>
        public static ISimComponent GetComponentByKrlMechType(this IRobotController controller, string mechType) =>
            GetComponentByKrlMechType(controller, mechType, null);

        /// <summary>
        /// Gets a simulation component from a KRL MECHTYPE.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="mechType">The KRL MECHTYPE.</param>
        /// <param name="name">An optional name.</param>
        /// <returns>A simulation component.</returns>
        public static ISimComponent GetComponentByKrlMechType(this IRobotController controller, string mechType, string name)
        {
            // The KRL MECHTYPE may arrive as an enum literal such as "#name" in any case; it is
            // upper-cased and stripped of leading and trailing '#' before lookup. A null mechType
            // throws here.
            var mechTypeName = mechType.ToUpperInvariant().Trim('#');
            var description = controller.GetRobotDescription().GetComponentByKssMechType(mechTypeName, name);
            // Null when no description matches the MECHTYPE and name.
            return description?.Component;
        }

        /// <summary>
        /// Gets a KRL MECHTYPE from a simulation component.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="component">The simulation component.</param>
        /// <returns>A KRL MECHTYPE.</returns>
        [Obsolete("Use GetKrlMechTypeByFlangeNode instead.")]
        public static string GetKrlMechTypeByComponent(this IRobotController controller, ISimComponent component)
        {
            var descriptions = controller.GetRobotDescription().GetComponentDescriptions(component).ToArray();

            if (descriptions.Length == 0)
            {
                return null;
            }

            // A component with several kinematic descriptions has no single MECHTYPE, so this
            // throws rather than picking one.
            if (descriptions.Length > 1)
            {
                throw new InvalidOperationException(
                    $"MECHTYPE could not be determined for multi transformation kinematic '{component.Name}'.");
            }

            // An empty MECHTYPE is reported as null, the same as no description at all.
            if (string.IsNullOrEmpty(descriptions[0].KssMechType))
            {
                return null;
            }

            return descriptions[0].KssMechType;
        }

        /// <summary>
        /// Gets a KRL mechanical type ($MECH_TYPE in KRL Spec) (intended to be a replacement for the GetKrlMechTypeByComponent method).
        /// </summary>
        /// <param name="controller">The controller/robot component.</param>
        /// <param name="flangeNode">The flange node of kinematics chain.</param>
        /// <returns>A KRL MECHTYPE.</returns>
        public static string GetKrlMechTypeByFlangeNode(this IRobotController controller, ISimNode flangeNode)
        {
            // Unlike GetKrlMechTypeByComponent, this never returns null: a missing description or
            // MECHTYPE yields an empty string.
            return controller.GetRobotDescription().GetComponentByFlangeNode(flangeNode)?.KssMechType ?? string.Empty;
        }

        /// <summary>
        /// Converts a E6AXIS into external joint targets.
        /// </summary>
        /// <param name="axis">The E6AXIS.</param>
        /// <param name="controller">The target controller.</param>
        /// <returns>External joint targets.</returns>
        public static ICollection<RrsJointTarget> ToExternalJointTargets(this IE6Axis axis, IRobotController controller)
        {
            // One target per controller external joint; joints beyond E6 receive an unset target,
            // because GetExternalAxisValue returns null for index 6 and up.
            var targets = new RrsJointTarget[controller.ExternalJoints.Count];

            for (int i = 0; i < controller.ExternalJoints.Count; i++)
            {
                targets[i] = ToRrsTarget(GetExternalAxisValue(axis, i), controller.ExternalJoints[i].Type);
            }

            return targets;
        }

        /// <summary>
        /// Converts a E6POS into external joint targets.
        /// </summary>
        /// <param name="pos">The E6POS.</param>
        /// <param name="controller">The target controller.</param>
        /// <returns>External joint targets.</returns>
        public static ICollection<RrsJointTarget> ToExternalJointTargets(this IE6Pos pos, IRobotController controller)
        {
            var targets = new RrsJointTarget[controller.ExternalJoints.Count];

            for (int i = 0; i < controller.ExternalJoints.Count; i++)
            {
                targets[i] = ToRrsTarget(GetExternalAxisValue(pos, i), controller.ExternalJoints[i].Type);
            }

            return targets;
        }

        /// <summary>
        /// Converts a AXIS into robot joint targets.
        /// </summary>
        /// <param name="axis">The AXIS.</param>
        /// <param name="controller">The target controller.</param>
        /// <returns>Robot joint targets.</returns>
        public static ICollection<RrsJointTarget> ToRobotJointTargets(this IAxis axis, IRobotController controller)
        {
            // Joints beyond the sixth get no entry and stay null in the returned array; a
            // controller with fewer than six joints reads only the first Count axes.
            var targets = new RrsJointTarget[controller.Joints.Count];

            if (controller.Joints.Count > 0)
            {
                // Unset axis values become a target with its set flag false and a value of 0.
                targets[0] = new RrsJointTarget(axis.A1.HasValue, axis.A1 ?? 0, ToRrsJointType(controller.Joints[0].Type));
            }

            if (controller.Joints.Count > 1)
            {
                targets[1] = new RrsJointTarget(axis.A2.HasValue, axis.A2 ?? 0, ToRrsJointType(controller.Joints[1].Type));
            }

            if (controller.Joints.Count > 2)
            {
                targets[2] = new RrsJointTarget(axis.A3.HasValue, axis.A3 ?? 0, ToRrsJointType(controller.Joints[2].Type));
            }

            if (controller.Joints.Count > 3)
            {
                targets[3] = new RrsJointTarget(axis.A4.HasValue, axis.A4 ?? 0, ToRrsJointType(controller.Joints[3].Type));
            }

            if (controller.Joints.Count > 4)
            {
                targets[4] = new RrsJointTarget(axis.A5.HasValue, axis.A5 ?? 0, ToRrsJointType(controller.Joints[4].Type));
            }

            if (controller.Joints.Count > 5)
            {
                targets[5] = new RrsJointTarget(axis.A6.HasValue, axis.A6 ?? 0, ToRrsJointType(controller.Joints[5].Type));
            }

            return targets;
        }

        /// <summary>
        /// Converts the joint type.
        /// </summary>
        /// <param name="type">The original joint type.</param>
        /// <returns>Target joint type.</returns>
        public static RrsJointTarget.JointType ToRrsJointType(this JointType type)
        {
            // Only translational and RailEntityR joints are prismatic; every other joint type,
            // including unknown ones, is treated as revolute.
            switch (type)
            {
                case JointType.Translational:
                case JointType.RailEntityR:
                    return RrsJointTarget.JointType.Prismatic;

                default:
                    return RrsJointTarget.JointType.Revolute;
            }
        }

        /// <summary>
        /// Checks that a frame is equal to another frame with a tolerance.
        /// </summary>
        /// <param name="value">The original value.</param>
        /// <param name="other">The other value.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True if equal; False if not.</returns>
        public static bool IsEqual(this IFrame value, IFrame other, double tolerance)
        {
            // Two null values are equal, and a null value never equals a non-null one.
            if (value is null && other is null)
            {
                return true;
            }

            if (value is null || other is null)
            {
                return false;
            }

            return
                Equals(value.X, other.X, tolerance)
                && Equals(value.Y, other.Y, tolerance)
                && Equals(value.Z, other.Z, tolerance)
                && Equals(value.A, other.A, tolerance)
                && Equals(value.B, other.B, tolerance)
                && Equals(value.C, other.C, tolerance);
        }

        /// <summary>
        /// Checks that load data is equal to another load data with a tolerance.
        /// </summary>
        /// <param name="value">The original value.</param>
        /// <param name="other">The other value.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True if equal; False if not.</returns>
        public static bool IsEqual(this ILoadData value, ILoadData other, double tolerance)
        {
            if (value is null && other is null)
            {
                return true;
            }

            if (value is null || other is null)
            {
                return false;
            }

            // Centre of mass is compared as a frame, so its orientation takes part in the
            // comparison as well as its position.
            if (!IsEqual(value.Cm, other.Cm, tolerance))
            {
                return false;
            }

            if (!IsEqual(value.J, other.J, tolerance))
            {
                return false;
            }

            // Mass is compared last, after both nested checks pass.
            return Equals(value.M, other.M, tolerance);
        }

        /// <summary>
        /// Checks that inertia is equal to another inertia with a tolerance.
        /// </summary>
        /// <param name="value">The original value.</param>
        /// <param name="other">The other value.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True if equal; False if not.</returns>
        public static bool IsEqual(this IInertia value, IInertia other, double tolerance)
        {
            if (value is null && other is null)
            {
                return true;
            }

            if (value is null || other is null)
            {
                return false;
            }

            return
                Equals(value.X, other.X, tolerance)
                && Equals(value.Y, other.Y, tolerance)
                && Equals(value.Z, other.Z, tolerance);
        }

        /// <summary>
        /// Rounds an inertia to decimal point.
        /// </summary>
        /// <param name="value">The original inertia.</param>
        /// <param name="decimals">The number of decimals.</param>
        /// <returns>A rounded inertia.</returns>
        public static IInertia Round(this IInertia value, int decimals)
        {
            // Unset components stay unset; only set values are rounded.
            return new ConversionTypes.Inertia
            {
                X = Round(value.X, decimals),
                Y = Round(value.Y, decimals),
                Z = Round(value.Z, decimals),
            };
        }

        /// <summary>
        /// Converts a KRL position to STATUS and TURN.
        /// </summary>
        /// <param name="pos">The KRL position.</param>
        /// <returns>A STATUS and TURN pair.</returns>
        public static StatusAndTurn ToStatusAndTurn(this IPos pos)
        {
            return StatusAndTurn.FromPosition(pos);
        }

        /// <summary>
        /// Converts a KRL frame to a matrix.
        /// </summary>
        /// <param name="frame">The KRL frame.</param>
        /// <returns>A VC matrix.</returns>
        public static Matrix ToMatrix(this IFrame frame)
        {
            Matrix m = default;
            // Missing components default to 0, so a frame with only X set becomes a pure
            // translation with identity rotation.
            double a = frame.A ?? 0; // Z-axis
            double b = frame.B ?? 0; // Y-axis
            double c = frame.C ?? 0; // X-axis
            double x = frame.X ?? 0;
            double y = frame.Y ?? 0;
            double z = frame.Z ?? 0;

            // SetWPR takes (W, P, R) as rotations about X, Y, Z, so KRL's C, B, A go in reversed
            // order; swapping them would rotate about the wrong axes.
            m.SetWPR(new Vector3(c, b, a));
            m.SetP(new Vector3(x, y, z));

            return m;
        }

        /// <summary>
        /// Gets a KRL aggregate string for a E6POS.
        /// </summary>
        /// <param name="value">The E6POS.</param>
        /// <param name="includeUnset">
        /// Indicates whether unset values should be included.
        /// </param>
        /// <returns>A KRL aggregate string.</returns>
        public static string ToKrlAggregate(this IE6Pos value, bool includeUnset)
        {
            // The field order here fixes the order of the emitted aggregate text.
            var list = new List<string>(8)
            {
                GetAggregateString("X", value.X, includeUnset),
                GetAggregateString("Y", value.Y, includeUnset),
                GetAggregateString("Z", value.Z, includeUnset),
                GetAggregateString("A", value.A, includeUnset),
                GetAggregateString("B", value.B, includeUnset),
                GetAggregateString("C", value.C, includeUnset),
                GetAggregateString("S", value.S, includeUnset),
                GetAggregateString("T", value.T, includeUnset),
                GetAggregateString("E1", value.E1, includeUnset),
                GetAggregateString("E2", value.E2, includeUnset),
                GetAggregateString("E3", value.E3, includeUnset),
                GetAggregateString("E4", value.E4, includeUnset),
                GetAggregateString("E5", value.E5, includeUnset),
                GetAggregateString("E6", value.E6, includeUnset),
            };

            // Null entries from skipped unset values are removed here, so an E6POS with only X = 1
            // and Y = 2 becomes "{ X 1.0, Y 2.0 }", and one with nothing set becomes "{  }".
            return "{ " + string.Join(", ", list.Where(i => !string.IsNullOrEmpty(i))) + " }";
        }

        /// <summary>
        /// Gets a KRL aggregate string for a E6AXIS.
        /// </summary>
        /// <param name="value">The E6AXIS.</param>
        /// <param name="includeUnset">
        /// Indicates whether unset values should be included.
        /// </param>
        /// <returns>A KRL aggregate string.</returns>
        public static string ToKrlAggregate(this IE6Axis value, bool includeUnset)
        {
            var list = new List<string>(8)
            {
                GetAggregateString("A1", value.A1, includeUnset),
                GetAggregateString("A2", value.A2, includeUnset),
                GetAggregateString("A3", value.A3, includeUnset),
                GetAggregateString("A4", value.A4, includeUnset),
                GetAggregateString("A5", value.A5, includeUnset),
                GetAggregateString("A6", value.A6, includeUnset),
                GetAggregateString("E1", value.E1, includeUnset),
                GetAggregateString("E2", value.E2, includeUnset),
                GetAggregateString("E3", value.E3, includeUnset),
                GetAggregateString("E4", value.E4, includeUnset),
                GetAggregateString("E5", value.E5, includeUnset),
                GetAggregateString("E6", value.E6, includeUnset),
            };

            return "{ " + string.Join(", ", list.Where(i => !string.IsNullOrEmpty(i))) + " }";
        }

        /// <summary>
        /// Converts the current joint angles of the controller into a E6AXIS.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>A E6AXIS.</returns>
        public static IE6Axis ToKrlAxis(this IRobotController controller)
        {
            var axis = new E6Axis();

            // Indices past five are ignored by SetJointValue, so joints beyond A6 are dropped
            // without an error.
            for (int i = 0; i < controller.Joints.Count; i++)
            {
                var joint = controller.Joints[i];
                SetJointValue(axis, i, joint.Dof.Value);
            }

            // External joints past E6 are dropped the same way.
            for (int i = 0; i < controller.ExternalJoints.Count; i++)
            {
                var joint = controller.ExternalJoints[i];
                SetExternalJointValue(axis, i, joint.Dof.Value);
            }

            return axis;
        }

        /// <summary>
        /// Converts a motion target into a E6AXIS.
        /// </summary>
        /// <param name="value">The motion target.</param>
        /// <returns>A E6AXIS.</returns>
        public static IE6Axis ToKrlAxis(this IMotionTarget value)
        {
            // Joint values are converted through the KRL model joint ordering before they are
            // packed into the E6AXIS.
            return value.ToJointValues().ToKrlModelJoints(true).ToMotionE6Axis();
        }

        /// <summary>
        /// Converts a matrix into a E6POS.
        /// </summary>
        /// <param name="value">The matrix.</param>
        /// <returns>A E6POS.</returns>
        public static IE6Pos ToKrlPos(this Matrix value)
        {
            var wpr = value.GetWPR();

            // The matrix's WPR comes back as (X, Y, Z) rotations, so Z maps to KRL A and X to KRL
            // C, mirroring ToMatrix; S, T and external axes stay unset.
            return new E6Pos
            {
                X = value.Px,
                Y = value.Py,
                Z = value.Pz,
                A = wpr.Z,
                B = wpr.Y,
                C = wpr.X,
            };
        }

        /// <summary>
        /// Converts a matrix into a E6POS.
        /// </summary>
        /// <param name="value">The matrix.</param>
        /// <param name="statusAndTurn">The STATUS and TURN pair.</param>
        /// <returns>A E6POS.</returns>
        public static IE6Pos ToKrlPos(this Matrix value, StatusAndTurn statusAndTurn)
        {
            var wpr = value.GetWPR();

            return new E6Pos
            {
                X = value.Px,
                Y = value.Py,
                Z = value.Pz,
                A = wpr.Z,
                B = wpr.Y,
                C = wpr.X,
                S = statusAndTurn.Status.Value,
                T = statusAndTurn.Turn.Value,
            };
        }

        /// <summary>
        /// Converts a motion target into a E6POS.
        /// </summary>
        /// <param name="value">The motion target.</param>
        /// <returns>A E6POS.</returns>
        public static IE6Pos ToKrlPos(this IMotionTarget value)
        {
            // The cast assumes that ToKrlPos(Matrix, StatusAndTurn) returns an E6Pos, which it
            // always does here.
            var target = (E6Pos)value.TargetMatrix.ToKrlPos(StatusAndTurn.FromTarget(value));
            var jointValues = value.GetExternalJointValues();

            // This assumes the joint value list has at least ExternalJointCount entries; a shorter
            // list throws.
            for (int i = 0; i < value.ExternalJointCount; i++)
            {
                SetExternalJointValue(target, i, jointValues[i]);
            }

            return target;
        }

        /// <summary>
        /// Converts a positioning frame into a E6POS.
        /// </summary>
        /// <param name="value">The positioning frame.</param>
        /// <returns>A E6POS.</returns>
        public static IE6Pos ToKrlPos(this IPositionFrame value)
        {
            // The pose is taken relative to the frame's reference, not in world coordinates.
            var target = (E6Pos)value.TransformationInReference.ToKrlPos(value.ToStatusAndTurn());

            for (int i = 0; i < value.ExternalJointValues.Count; i++)
            {
                SetExternalJointValue(target, i, value.ExternalJointValues[i]);
            }

            return target;
        }

        /// <summary>
        /// Converts the current DOF values of the controller into a E6POS.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>A E6POS.</returns>
        public static IE6Pos ToKrlPos(this IRobotController controller)
        {
            // This uses the current TCP together with the status and turn of the controller's
            // present configuration.
            var target = (E6Pos)controller.ToolCenterPoint.ToKrlPos(controller.ToStatusAndTurn());

            for (int i = 0; i < controller.ExternalJoints.Count; i++)
            {
                var joint = controller.ExternalJoints[i];
                SetExternalJointValue(target, i, joint.Dof.Value);
            }

            return target;
        }

        /// <summary>
        /// Converts a matrix into a FRAME.
        /// </summary>
        /// <param name="value">The matrix.</param>
        /// <returns>A FRAME.</returns>
        public static IFrame ToKrlFrame(this Matrix value)
        {
            var wpr = value.GetWPR();

            return new Frame
            {
                X = value.Px,
                Y = value.Py,
                Z = value.Pz,
                A = wpr.Z,
                B = wpr.Y,
                C = wpr.X,
            };
        }

        /// <summary>
        /// Converts an inertia into a vector.
        /// </summary>
        /// <param name="value">The inertia.</param>
        /// <returns>A vector.</returns>
        public static Vector3 ToVector(this IInertia value)
        {
            // Missing components become 0 in the vector.
            return new Vector3(
                value.X.HasValue ? value.X.Value : 0,
                value.Y.HasValue ? value.Y.Value : 0,
                value.Z.HasValue ? value.Z.Value : 0);
        }

        /// <summary>
        /// Converts a vector into an inertia.
        /// </summary>
        /// <param name="value">The vector.</param>
        /// <returns>An inertia.</returns>
        public static IInertia ToKrlInertia(this Vector3 value)
        {
            // All three components come back set, even when they are 0, so a round trip through
            // ToVector turns unset values into 0.
            return new ConversionTypes.Inertia
            {
                X = value.X,
                Y = value.Y,
                Z = value.Z,
            };
        }

        /// <summary>
        /// A null value gives a target with its set flag false and a value of 0, so the joint is
        /// left unconstrained.
        /// </summary>
        private static RrsJointTarget ToRrsTarget(double? value, JointType type)
        {
            return new RrsJointTarget(value.HasValue, value ?? 0, ToRrsJointType(type));
        }

        /// <summary>
        /// Only indices 0 through 5 map to E1 through E6; any other index reads as unset.
        /// </summary>
        private static double? GetExternalAxisValue(IE6Axis axis, int index)
        {
            switch (index)
            {
                case 0:
                    return axis.E1;

                case 1:
                    return axis.E2;

                case 2:
                    return axis.E3;

                case 3:
                    return axis.E4;

                case 4:
                    return axis.E5;

                case 5:
                    return axis.E6;

                default:
                    return null;
            }
        }

        private static double? GetExternalAxisValue(IE6Pos pos, int index)
        {
            switch (index)
            {
                case 0:
                    return pos.E1;

                case 1:
                    return pos.E2;

                case 2:
                    return pos.E3;

                case 3:
                    return pos.E4;

                case 4:
                    return pos.E5;

                case 5:
                    return pos.E6;

                default:
                    return null;
            }
        }

        private static bool Equals(double? value, double? other, double tolerance)
        {
            // Two unset values count as equal, but an unset value never equals a set one, not even
            // 0.
            if (!value.HasValue && !other.HasValue)
            {
                return true;
            }

            if (!value.HasValue)
            {
                return false;
            }

            if (!other.HasValue)
            {
                return false;
            }

            // The comparison is strict, so a difference equal to the tolerance counts as unequal;
            // with tolerance 0 no pair of set values is ever equal.
            return System.Math.Abs(value.Value - other.Value) < tolerance;
        }

        /// <summary>
        /// Indices outside 0 through 5 leave the axis unchanged.
        /// </summary>
        private static void SetJointValue(Axis axis, int index, double value)
        {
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
            }
        }

        private static void SetExternalJointValue(E6Axis axis, int index, double value)
        {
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
            }
        }

        private static void SetExternalJointValue(E6Pos pos, int index, double value)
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
            }
        }

        private static string GetAggregateString(string name, double? value, bool includeUnset)
        {
            // Unset values are written as 0 only when includeUnset is true; otherwise null is
            // returned and the caller drops the entry. Example: 1.5 gives "X 1.5", 2 gives "X
            // 2.0", and 0.123456789 gives "X 0.12345679".
            return value.HasValue || includeUnset
                ? $"{name} {(value ?? 0).ToString("0.0#######", CultureInfo.InvariantCulture)}"
                : null;
        }

        private static string GetAggregateString(string name, int? value, bool includeUnset)
        {
            // Integer fields such as S and T are written without decimals, and an unset one is
            // written as 0 when includeUnset is true.
            return value.HasValue || includeUnset
                ? $"{name} {(value ?? 0).ToString(CultureInfo.InvariantCulture)}"
                : null;
        }

        private static double? Round(double? value, int decimals)
        {
            if (value.HasValue)
            {
                // Math.Round uses banker's rounding by default, so 2.5 rounded to 0 decimals gives
                // 2.
                return System.Math.Round(value.Value, decimals);
            }

            return null;
        }
    }
}
