/*
 * Sends motion parameters for one robot to its controller in two ways. Joint and Cartesian
 * dynamics, spline jerks and circular modes go through the motion-controller interfaces. Stop
 * type, overrides, application speed, frames and weaving parameters go as raw RCS calls through
 * IDirectRcsAccess. The constructor resolves three views of the one controller: the controller
 * itself, its Landalia extension, and the robot instance, which is also tried as direct RCS
 * access. Each raw call builds an input struct whose header carries the struct sizes, an operation
 * code and the robot's RCS handle, then checks the returned status. Failures are handled per
 * method: some only log, some log and throw, and others return zeros or the status to the caller.
 */
using System;
using System.Collections.Generic;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution.Planning.RcsMarshalling;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using TelveVo.Create3D.Rrs.Landalia;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    /// <summary>
    /// Holds no state beyond the controller references resolved once in the constructor, so every
    /// method goes straight to the controller.
    /// </summary>
    internal class RcsDirectMotionCommands
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<RcsDirectMotionCommands>();
        private readonly IRrsMotionController motionController;
        private readonly IRrsLandaliaMotionController landaliaMotionController;
        /// <summary>
        /// Source of the RCS handle that CreateHeader writes into every raw call header.
        /// </summary>
        private readonly IRrsRobotInstance rrsRobotInstance;
        /// <summary>
        /// Null unless the robot instance implements IDirectRcsAccess; every raw-call guard and
        /// every Is...Supported method tests this field.
        /// </summary>
        private readonly IDirectRcsAccess directRcsAccess;

        public RcsDirectMotionCommands(IRrsMotionController motionController)
        {
            this.motionController = motionController;
            // Null when the controller lacks the Landalia extension; the spline, circ-mode and
            // orientation methods then fail with a NullReferenceException.
            this.landaliaMotionController = motionController as IRrsLandaliaMotionController;
            // Dereferences motionController right away, so a null argument throws
            // NullReferenceException during construction.
            this.rrsRobotInstance = motionController.RrsRobotInstance;
            this.directRcsAccess = rrsRobotInstance as IDirectRcsAccess;
        }

        /// <summary>
        /// Splits the combined per-axis arrays into main and external parts: indices 0 to
        /// NumberOfAxes - 1 are main axes and the external axes follow. For example, with 6 main
        /// and 2 external axes, entries 0–5 go to the main lists and entries 6–7 go to the external
        /// lists.
        /// </summary>
        public void SetJointSpeeds(IMotionData value)
        {
            List<double> normalEvs = new List<double>();
            List<double> normalAccs = new List<double>();
            List<double> externalEvs = new List<double>();
            List<double> externalAccs = new List<double>();
            for (int i = 0; i < value.NumberOfAxes; i++)
            {
                normalEvs.Add(value.AxisVelocities[i]);
                normalAccs.Add(value.AxisAccelerations[i]);
            }

            for (int i = 0; i < value.NumberOfExternalAxes; i++)
            {
                externalEvs.Add(value.AxisVelocities[value.NumberOfAxes + i]);
                externalAccs.Add(value.AxisAccelerations[value.NumberOfAxes + i]);
            }

            // The main-axis call is made even when its list is empty; these RRS methods return
            // only a bool, so the log shows status 0.
            if (!this.motionController.SetJointSpeeds(false, normalEvs))
            {
                LogError(nameof(IRrsMotionController.SetJointSpeeds), 0);
            }

            // External calls are skipped when there are no external axes, so such a robot sends
            // only two requests.
            if (externalEvs.Count > 0 && !this.motionController.SetJointSpeeds(true, externalEvs))
            {
                LogError(nameof(IRrsMotionController.SetJointSpeeds), 0);
            }

            // All speeds are sent before the accelerations; a failed call is logged and the
            // remaining calls still run.
            if (!this.motionController.SetJointAccelerations(false, normalAccs))
            {
                LogError(nameof(IRrsMotionController.SetJointAccelerations), 0);
            }

            if (externalAccs.Count > 0 && !this.motionController.SetJointAccelerations(true, externalAccs))
            {
                LogError(nameof(IRrsMotionController.SetJointAccelerations), 0);
            }
        }

        /// <summary>
        /// Cartesian values are scaled by 1000 before sending, while orientation values pass
        /// through unchanged; for example, a velocity of 0.25 is sent as 250.
        /// </summary>
        public void SetCartesianDynamics(IMotionData value)
        {
            double cartesianVel = value.CartesianVelocity * 1000;
            double cartesianAcc = value.CartesianAcceleration * 1000;
            // The single acceleration value fills both acceleration arguments of the call.
            if (!this.motionController.SetCartesianPositionDynamics(cartesianVel, cartesianAcc, cartesianAcc, true))
            {
                LogError(nameof(IRrsMotionController.SetCartesianPositionDynamics), 0);
            }

            double rot = value.Ori1Velocity;
            double rotAcc = value.Ori1Acceleration;
            double swivel = value.Ori2Velocity;
            double swivelAcc = value.Ori2Acceleration;
            // Likewise, the rot and swivel accelerations each fill two arguments.
            if (!this.motionController.SetCartesianOrientationDynamics(rot, rotAcc, rotAcc, swivel, swivelAcc, swivelAcc, expectMessage: true))
            {
                LogError(nameof(IRrsMotionController.SetCartesianOrientationDynamics), 0);
            }
        }

        /// <summary>
        /// Builds a twelve-slot jerk list with every slot set to 100, then overwrites only the
        /// slots for which the motion data supplies a value.
        /// </summary>
        public void SetSplineGearJerks(IMotionData value)
        {
            List<double> jerks = new List<double>(12);

            // set default value 100%
            for (int i = 0; i < 12; i++)
            {
                jerks.Add(100);
            }

            // Main axis i writes slot i and external axis i writes slot 6 + i. With 6 main axes, 1
            // external axis and a six-value AxisGearJerk list, slots 0–5 are copied, the lookup at
            // index 6 is out of range, and slot 6 keeps 100. A null list leaves all the defaults
            // in place.
            IList<double> axisGearJerk = value.AxisGearJerk;
            for (int i = 0; i < value.NumberOfAxes; i++)
            {
                if (TryGetValueFromIndex(i, axisGearJerk, out double jerk))
                {
                    jerks[i] = jerk;
                }
            }

            for (int i = 0; i < value.NumberOfExternalAxes; i++)
            {
                if (TryGetValueFromIndex(value.NumberOfAxes + i, axisGearJerk, out double jerk))
                {
                    // At most six external axes fit here, because 6 + i must stay below the list's
                    // twelve slots.
                    jerks[6 + i] = jerk;
                }
            }

            // Unlike the plain RRS setters, this call reports a status code, which is written to
            // the log.
            if (!this.landaliaMotionController.SetSplineGearJerks(true, jerks, out int statusCode))
            {
                LogError(nameof(IRrsLandaliaMotionController.SetSplineGearJerks), statusCode);
            }
        }

        /// <summary>
        /// A RELATIVE circle type selects circular slicing; any other value selects plain two-angle
        /// interpolation.
        /// </summary>
        public void SetOrientationInterpolationMode(IMotionData value)
        {
            int mode = value.CircType == CircType.RELATIVE
                ? StandardInterpolationModes.TwoAnglesCircularSlicing
                : StandardInterpolationModes.TwoAngle;

            var constnessOption = value.OrientationType.ToVcLandaliaOrientationConstnessOption();
            RrsOrientationInterpolationMode orientationMode = new RrsOrientationInterpolationMode(mode, constnessOption);
            // Sent synchronously with no status returned, so nothing is logged here on failure.
            this.landaliaMotionController.SetOrientationInterpolationMode(orientationMode, synchronously: true);
        }

        public void SetSplineExAxIgnore(int exAxIgnoreValue)
        {
            // The bit mask is sent as its binary text: 5 becomes "101" and 0 becomes "0", and a
            // negative value yields the 32-character two's-complement form.
            string s = Convert.ToString(exAxIgnoreValue, 2);
            if (!this.landaliaMotionController.SetSplineExAxIgnore(s, out int statusCode))
            {
                LogError(nameof(IRrsLandaliaMotionController.SetSplineExAxIgnore), statusCode);
            }
        }

        /// <summary>
        /// Starts from the default behaviours and lets the circ mode override individual slots; a
        /// null circMode, or a null point mode, keeps the defaults for that list.
        /// </summary>
        public void SelectSplineCircMode(CircMode circMode)
        {
            IList<AuxPointBehavior> auxPointBehavior = GetDefaultAuxPointBehavior();
            List<TargetPointBehavior> targetPointBehavior = GetDefaultTargetPointBehavior();

            if (circMode?.AuxiliaryPoint != null)
            {
                FillAuxPointBehavior(circMode.AuxiliaryPoint, auxPointBehavior);
            }

            if (circMode?.TargetPoint != null)
            {
                FillTargetPointBehavior(circMode.TargetPoint, targetPointBehavior);
            }

            // Both lists are always sent with seven entries each: slot 0 for orientation and slots
            // 1–6 for E1–E6.
            if (!this.landaliaMotionController.SelectSplineCircMode(true, auxPointBehavior, true, targetPointBehavior, out int statusCode))
            {
                LogError(nameof(IRrsLandaliaMotionController.SelectSplineCircMode), statusCode);
            }
        }

        /// <summary>
        /// Raw RCS operations are available only when the robot instance exposes direct RCS access,
        /// and every Is...Supported method here reduces to that one check.
        /// </summary>
        public bool IsSetStopTypeSupported()
        {
            return IsDirectRcsAccessSupported();
        }

        /// <summary>
        /// Throws before building the request when unsupported; a non-zero returned status is only
        /// logged, so the caller sees no error.
        /// </summary>
        public void SetStopType(int stopType)
        {
            if (!IsSetStopTypeSupported())
            {
                throw new NotSupportedException($"Setting stop type is not supported.");
            }

            var inputData = new SelectStopTypeDataInput
            {
                Header = CreateHeader<SelectStopTypeDataInput, StatusOutputData>(1034),
                StopType = stopType
            };
            var result = this.directRcsAccess.CallRcs<SelectStopTypeDataInput, StatusOutputData>(inputData, "SELECT_STOP_TYPE");
            if (result.Status != 0)
            {
                LogError("SELECT_STOP_TYPE", result.Status);
            }
        }

        public bool IsGetStopTypeRangeSupported()
        {
            return IsDirectRcsAccessSupported();
        }

        /// <summary>
        /// Returns 0 for both bounds when the RCS status is non-zero, without logging, so a failed
        /// query shows up as a 0..0 range.
        /// </summary>
        public void GetStopTypeRange(out int min, out int max)
        {
            if (!IsSetStopTypeSupported())
            {
                throw new NotSupportedException($"Get stop type range is not supported.");
            }

            var inputData = new GetStopTypeRangeInput
            {
                Header = CreateHeader<GetStopTypeRangeInput, GetStopTypeRangeOutputData>(1301),
            };
            var result = this.directRcsAccess.CallRcs<GetStopTypeRangeInput, GetStopTypeRangeOutputData>(inputData, "GET_STOP_TYPE_RANGE");
            if (result.Status != 0)
            {
                min = 0;
                max = 0;
            }
            else
            {
                min = result.MinStopType;
                max = result.MaxStopType;
            }
        }

        /// <summary>
        /// Passes the correction value and type through unchanged; a non-zero status is only
        /// logged.
        /// </summary>
        public void SetOverrideSpeed(double correctionValue, int correctionType)
        {
            if (!IsSetStopTypeSupported())
            {
                throw new NotSupportedException($"Setting override speed is not supported.");
            }

            var inputData = new SetOverrideSpeedInput
            {
                Header = CreateHeader<SetOverrideSpeedInput, StatusOutputData>(139),
                CorrectionValue = correctionValue,
                CorrectionType = correctionType
            };
            var result = this.directRcsAccess.CallRcs<SetOverrideSpeedInput, StatusOutputData>(inputData, "SET_OVERRIDE_SPEED");
            if (result.Status != 0)
            {
                LogError("SET_OVERRIDE_SPEED", result.Status);
            }
        }

        public bool IsSetOverrideSpeedSupported()
        {
            return IsDirectRcsAccessSupported();
        }

        /// <summary>
        /// The override value is sent unchanged; a non-zero status is only logged.
        /// </summary>
        public void SetApplicationOverride(double overrideValue)
        {
            if (!IsSetStopTypeSupported())
            {
                throw new NotSupportedException($"Setting application override speed is not supported.");
            }

            var inputData = new SetApplicationOverrideInput
            {
                Header = CreateHeader<SetApplicationOverrideInput, StatusOutputData>(1037),
                OverrideValue = overrideValue
            };
            var result = this.directRcsAccess.CallRcs<SetApplicationOverrideInput, StatusOutputData>(inputData, "SET_APPLICATION_OVERRIDE");
            if (result.Status != 0)
            {
                LogError("SET_APPLICATION_OVERRIDE", result.Status);
            }
        }

        public bool IsSetApplicationOverrideSupported()
        {
            return IsDirectRcsAccessSupported();
        }

        /// <summary>
        /// Mode true is sent as 1 and false as 0. Unlike the override setters, a non-zero status
        /// both logs and throws InvalidOperationException.
        /// </summary>
        public void SetApplicationSpeed(bool mode, double velocity)
        {
            if (!IsSetApplicationSpeedSupported())
            {
                throw new NotSupportedException($"Setting application speed is not supported.");
            }

            var inputData = new SetApplicationSpeedInput
            {
                Header = CreateHeader<SetApplicationSpeedInput, StatusOutputData>(1036),
                Mode = mode ? 1 : 0,
                Value = velocity
            };
            var result = this.directRcsAccess.CallRcs<SetApplicationSpeedInput, StatusOutputData>(inputData, "SET_APPLICATION_SPEED");
            if (result.Status != 0)
            {
                LogError("SET_APPLICATION_SPEED", result.Status);
                throw new InvalidOperationException("RCS call SET_APPLICATION_SPEED failed.");
            }
        }

        public bool IsSetApplicationSpeedSupported()
        {
            return IsDirectRcsAccessSupported();
        }

        /// <summary>
        /// Writes the matrix as the cell frame named frameId, with fixed Storage and
        /// FrameNameOffset values in the request; a non-zero status logs and throws.
        /// </summary>
        public void ModifyCellFrame(string frameId, Matrix matrix)
        {
            if (!IsDirectRcsAccessSupported())
            {
                throw new NotSupportedException($"Modify cell frame is not supported.");
            }

            var inputData = new ModifyCellFrameInput
            {
                Header = CreateHeader<ModifyCellFrameInput, StatusOutputData>(114),
                Storage = 1,
                FrameNameOffset = 124,
                FrameData = ConvertToRcsFrame(matrix),
                FrameName = frameId
            };
            var result = this.directRcsAccess.CallRcs<ModifyCellFrameInput, StatusOutputData>(inputData, "MODIFY_CELL_FRAME");
            if (result.Status != 0)
            {
                LogError("MODIFY_CELL_FRAME", result.Status);
                throw new InvalidOperationException("RCS call MODIFY_CELL_FRAME failed.");
            }
        }

        /// <summary>
        /// Targets the object addressed by rcsHandle, while the header still carries the robot
        /// instance's own handle.
        /// </summary>
        public void ModifyLinkedObjectFrame(string objectId, Matrix root, RcsHandleValue rcsHandle, Matrix offset)
        {
            if (!IsDirectRcsAccessSupported())
            {
                throw new NotSupportedException($"Modify linked object frame is not supported.");
            }

            // Calculate the offset distance between header and OBJECT_ID.
            int offsetValue = (int)System.Runtime.InteropServices.Marshal.OffsetOf(typeof(ModifyLinkedObjectFrameInput), nameof(ModifyLinkedObjectFrameInput.ObjectId))
                            - (int)System.Runtime.InteropServices.Marshal.OffsetOf(typeof(ModifyLinkedObjectFrameInput), nameof(ModifyLinkedObjectFrameInput.Header));

            // The offset is the marshalled byte distance from Header to ObjectId, so it follows
            // the struct layout if fields move; Marshal.OffsetOf throws ArgumentException if
            // either field name no longer exists.
            var inputData = new ModifyLinkedObjectFrameInput
            {
                Header = CreateHeader<ModifyLinkedObjectFrameInput, StatusOutputData>(1013),
                ObjectIdOffset = offsetValue,
                RootFrame = ConvertToRcsFrame(root),
                RcsAddress = new BitString2
                {
                    Upper = rcsHandle.Part1,
                    Lower = rcsHandle.Part2
                },
                OffsetFrame = ConvertToRcsFrame(offset),
                ObjectId = objectId
            };
            var result = this.directRcsAccess.CallRcs<ModifyLinkedObjectFrameInput, StatusOutputData>(inputData, "MODIFY_LINKED_OBJECT_FRAME");
            if (result.Status != 0)
            {
                LogError("MODIFY_LINKED_OBJECT_FRAME", result.Status);
                throw new InvalidOperationException("RCS call MODIFY_LINKED_OBJECT_FRAME failed.");
            }
        }

        /// <summary>
        /// The tool and object names sit at fixed offsets in the request; a non-zero status logs
        /// and throws.
        /// </summary>
        public void SelectWorkFrames(string toolId, string objectId)
        {
            if (!IsDirectRcsAccessSupported())
            {
                throw new NotSupportedException($"SELECT_WORK_FRAMES is not supported.");
            }

            var inputData = new SelectWorkFramesInput
            {
                Header = CreateHeader<SelectWorkFramesInput, StatusOutputData>(115),
                toolIdOffset = 28,
                objectIdOffset = 108,
                ToolId = toolId,
                ObjectId = objectId
            };
            var result = this.directRcsAccess.CallRcs<SelectWorkFramesInput, StatusOutputData>(inputData, "SELECT_WORK_FRAMES");
            if (result.Status != 0)
            {
                LogError("SELECT_WORK_FRAMES", result.Status);
                throw new InvalidOperationException("RCS call SELECT_WORK_FRAMES failed.");
            }
        }

        /// <summary>
        /// Unlike the other raw calls, a failure is neither logged nor thrown: the status goes to
        /// rrsStatus, and the result is true only for status 0.
        /// </summary>
        public bool SetWeavingGroupParameter(int groupNumber, int parameterNumber, double parameterValue, out int rrsStatus)
        {
            if (!IsDirectRcsAccessSupported())
            {
                throw new NotSupportedException($"Setting weaving group parameter is not supported.");
            }

            var inputData = new SetWeavingGroupParameterDataInput
            {
                Header = CreateHeader<SetWeavingGroupParameterDataInput, StatusOutputData>(159),
                GroupNo = groupNumber,
                ParamNo = parameterNumber,
                ParamValue = parameterValue
            };
            var result = this.directRcsAccess.CallRcs<SetWeavingGroupParameterDataInput, StatusOutputData>(inputData, "SET_WEAVING_GROUP_PARAMETER");
            rrsStatus = result.Status;
            return result.Status == 0;
        }

        /// <summary>
        /// A status of 0 in this message means the call returned only a bool, not that RCS reported
        /// success.
        /// </summary>
        private static void LogError(string rcsMethod, int statusCode)
        {
            Logger.Error($"Error calling RCS method '{rcsMethod}'. (Status={statusCode})");
        }

        /// <summary>
        /// Produces seven OriAllSlices entries: one for orientation plus six for E1–E6.
        /// </summary>
        private static List<TargetPointBehavior> GetDefaultTargetPointBehavior()
        {
            List<TargetPointBehavior> targetPointBehavior = new List<TargetPointBehavior>(7)
            {
                TargetPointBehavior.OriAllSlices
            };
            for (int i = 1; i <= 6; i++)
            {
                targetPointBehavior.Add(TargetPointBehavior.OriAllSlices);
            }

            return targetPointBehavior;
        }

        /// <summary>
        /// Slot 0 (orientation) starts as AllSlicesAndStart and slots 1–6 start as AllSlices.
        /// </summary>
        private static IList<AuxPointBehavior> GetDefaultAuxPointBehavior()
        {
            List<AuxPointBehavior> auxPointBehavior = new List<AuxPointBehavior>(7)
            {
                AuxPointBehavior.AllSlicesAndStart
            };
            for (int i = 1; i <= 6; i++)
            {
                auxPointBehavior.Add(AuxPointBehavior.AllSlices);
            }

            return auxPointBehavior;
        }

        /// <summary>
        /// Returns false with the default value for a negative index, a null list or an index past
        /// the end; for example, index 6 on a six-item list gives false.
        /// </summary>
        private static bool TryGetValueFromIndex<T>(int index, IList<T> array, out T value)
        {
            value = default;
            if (index < 0)
            {
                return false;
            }

            if (array is null)
            {
                return false;
            }

            if (index >= array.Count)
            {
                return false;
            }

            value = array[index];
            return true;
        }

        /// <summary>
        /// Each nullable that has a value replaces its slot and unset ones keep the default, so the
        /// list must already hold seven entries.
        /// </summary>
        private static void FillAuxPointBehavior(ICircAuxiliaryPointMode auxiliaryPoint, IList<AuxPointBehavior> auxPointBehavior)
        {
            if (auxiliaryPoint.Ori.HasValue)
            {
                auxPointBehavior[0] = GetAuxPointBehavior(auxiliaryPoint.Ori.Value);
            }

            if (auxiliaryPoint.E1.HasValue)
            {
                auxPointBehavior[1] = GetAuxPointBehavior(auxiliaryPoint.E1.Value);
            }

            if (auxiliaryPoint.E2.HasValue)
            {
                auxPointBehavior[2] = GetAuxPointBehavior(auxiliaryPoint.E2.Value);
            }

            if (auxiliaryPoint.E3.HasValue)
            {
                auxPointBehavior[3] = GetAuxPointBehavior(auxiliaryPoint.E3.Value);
            }

            if (auxiliaryPoint.E4.HasValue)
            {
                auxPointBehavior[4] = GetAuxPointBehavior(auxiliaryPoint.E4.Value);
            }

            if (auxiliaryPoint.E5.HasValue)
            {
                auxPointBehavior[5] = GetAuxPointBehavior(auxiliaryPoint.E5.Value);
            }

            if (auxiliaryPoint.E6.HasValue)
            {
                auxPointBehavior[6] = GetAuxPointBehavior(auxiliaryPoint.E6.Value);
            }
        }

        /// <summary>
        /// Maps each of the four orientation options to a controller behaviour; any other value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static AuxPointBehavior GetAuxPointBehavior(CircAuxiliaryPointOrientation auxiliaryPointOri)
        {
            switch (auxiliaryPointOri)
            {
                case CircAuxiliaryPointOrientation.END:
                    return AuxPointBehavior.OriFirstLast;
                case CircAuxiliaryPointOrientation.START:
                    return AuxPointBehavior.AllSlicesAndStart;
                case CircAuxiliaryPointOrientation.PATH:
                    return AuxPointBehavior.AllSlices;
                case CircAuxiliaryPointOrientation.CONST:
                    return AuxPointBehavior.OriSliceNo0;
                default:
                    throw new ArgumentOutOfRangeException(nameof(auxiliaryPointOri), auxiliaryPointOri, null);
            }
        }

        private static void FillTargetPointBehavior(ICircTargetPointMode circModeTargetPoint, List<TargetPointBehavior> targetPointBehavior)
        {
            if (circModeTargetPoint.Ori.HasValue)
            {
                targetPointBehavior[0] = GetTargetPointBehavior(circModeTargetPoint.Ori.Value);
            }

            if (circModeTargetPoint.E1.HasValue)
            {
                targetPointBehavior[1] = GetTargetPointBehavior(circModeTargetPoint.E1.Value);
            }

            if (circModeTargetPoint.E2.HasValue)
            {
                targetPointBehavior[2] = GetTargetPointBehavior(circModeTargetPoint.E2.Value);
            }

            if (circModeTargetPoint.E3.HasValue)
            {
                targetPointBehavior[3] = GetTargetPointBehavior(circModeTargetPoint.E3.Value);
            }

            if (circModeTargetPoint.E4.HasValue)
            {
                targetPointBehavior[4] = GetTargetPointBehavior(circModeTargetPoint.E4.Value);
            }

            if (circModeTargetPoint.E5.HasValue)
            {
                targetPointBehavior[5] = GetTargetPointBehavior(circModeTargetPoint.E5.Value);
            }

            if (circModeTargetPoint.E6.HasValue)
            {
                targetPointBehavior[6] = GetTargetPointBehavior(circModeTargetPoint.E6.Value);
            }
        }

        /// <summary>
        /// Only the three listed options are mapped; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static TargetPointBehavior GetTargetPointBehavior(CircTargetPointOrientation circTargetPointOrientation)
        {
            switch (circTargetPointOrientation)
            {
                case CircTargetPointOrientation.PTP:
                    return TargetPointBehavior.OriAllSlices;
                case CircTargetPointOrientation.C_DIS:
                    return TargetPointBehavior.OrixAllSlices;
                case CircTargetPointOrientation.C_ORI:
                    return TargetPointBehavior.OriPlusTool;
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(circTargetPointOrientation),
                        circTargetPointOrientation,
                        null);
            }
        }

        /// <summary>
        /// Copies the twelve matrix components, the n, o, a and p groups, field for field into the
        /// RCS frame struct.
        /// </summary>
        private static RcsFrameData ConvertToRcsFrame(Matrix matrix)
        {
            return new RcsFrameData
            {
                nx = matrix.Nx,
                ny = matrix.Ny,
                nz = matrix.Nz,
                ox = matrix.Ox,
                oy = matrix.Oy,
                oz = matrix.Oz,
                ax = matrix.Ax,
                ay = matrix.Ay,
                az = matrix.Az,
                px = matrix.Px,
                py = matrix.Py,
                pz = matrix.Pz
            };
        }

        private bool IsDirectRcsAccessSupported()
        {
            return this.directRcsAccess != null;
        }

        /// <summary>
        /// Struct sizes come from Marshal.SizeOf of the type arguments, so TI and TO must match the
        /// types passed to CallRcs. The handle is read from the robot instance on every call and
        /// split into its two parts.
        /// </summary>
        private RcsHeaderInput CreateHeader<TI, TO>(int opcode) where TI : struct
            where TO : struct
        {
            RcsHandleValue h = this.rrsRobotInstance.RcsHandle;
            return new RcsHeaderInput
            {
                InputDataLength = System.Runtime.InteropServices.Marshal.SizeOf<TI>(),
                OutputBlockSize = System.Runtime.InteropServices.Marshal.SizeOf<TO>(),
                OperationCode = opcode,
                rcsAddress = new BitString2
                {
                    Upper = h.Part1,
                    Lower = h.Part2
                }
            };
        }
    }
}
