/*
 * For controllers where IsSunrise holds, writes one kinematics XML file per machine under
 * CONFIG/User/Common/Mada. Each file carries a descriptor, per-axis actuator and position data
 * including couplings, and serial transformation frames for every axis plus the flange. A name set
 * shared across the machine loop gives repeated names increasing suffixes, which feed both the
 * descriptor and the file name. Each document is stored as UTF-8 text in the returned directory
 * data.
 */
using Google.Protobuf;
using Landalia.Logging;
using Landalia.MachineConfig.Files.Safety.Kinematics;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
namespace Landalia.MachineConfig.Generators {
    public class SafetyKinematicsGenerator : IMachineConfigFilesGenerator {
        public bool IsGenerationRequired(IControllerGenerationContext generationContext) {

            return generationContext.Controller.IsSunrise();
        }

        public DirectoryData Generate(IControllerGenerationContext generationContext) {
            var directoryData = new DirectoryData();
            // Lives for one Generate call only, so suffix numbering restarts at 0 on each call.
            var usedNames = new HashSet<string>();
            foreach (var machine in generationContext.AllMachines) {
                var name = GetName(machine);
                var suffix = GetSuffix(name, usedNames);
                var kinematicsDocument = new KinematicsDocument();
                kinematicsDocument.Kinematic.Version = machine.VariantVersion;

                // Each section is created on the document before its values are set.
                // SetTrafoParameters needs Serialtrafo to exist under TrafoParameters first.
                kinematicsDocument.Kinematic.KinematicsDescriptor = kinematicsDocument.Kinematic.CreateKinematicsDescriptor();
                SetKinematicsDescriptorValues(kinematicsDocument.Kinematic.KinematicsDescriptor, name, suffix, machine);

                kinematicsDocument.Kinematic.ActuatorData = kinematicsDocument.Kinematic.CreateActuatorData();
                SetKinematicActuatorData(kinematicsDocument.Kinematic.ActuatorData, machine);

                kinematicsDocument.Kinematic.PositionData = kinematicsDocument.Kinematic.CreatePositionData();
                SetKinematicPositionData(kinematicsDocument.Kinematic.PositionData, machine);

                kinematicsDocument.Kinematic.TrafoParameters = kinematicsDocument.Kinematic.CreateTrafoParameters();
                kinematicsDocument.Kinematic.TrafoParameters.Serialtrafo = kinematicsDocument.Kinematic.TrafoParameters.CreateSerialtrafo();
                SetTrafoParameters(kinematicsDocument.Kinematic.TrafoParameters.Serialtrafo, machine);

                var fileData = directoryData.CreateFile($"CONFIG/User/Common/Mada/{GetFileName(name, suffix)}");
                fileData.Content = ByteString.CopyFromUtf8(kinematicsDocument.ToString());
                fileData.CalculateId();
            }
            return directoryData;
        }

        /// <summary>
        /// Prefers the robot's trafo name. A null RobotProperties or an empty trafo name falls back
        /// to the machine name.
        /// </summary>
        internal static string GetName(MachineVariant machine) {
            var trafoName = machine.RobotProperties?.TrafoName;
            if (!string.IsNullOrEmpty(trafoName)) {
                return trafoName;
            }
            return machine.Name;
        }

        /// <summary>
        /// Finds the lowest unused number for the name and reserves it. For name "R", the first
        /// call stores "R#0" and returns 0; the second stores "R#1" and returns 1.
        /// </summary>
        internal static uint GetSuffix(string name, HashSet<string> usedNames) {
            uint suffix = 0;
            while (usedNames.Contains($"{name}#{suffix}")) {
                ++suffix;
            }
            usedNames.Add($"{name}#{suffix}");
            return suffix;
        }

        /// <summary>
        /// Collects couplings declared on other axes that point at this axis by CouplingAxisNumber.
        /// Each result is paired with the axis that declares it. Couplings an axis declares toward
        /// itself are skipped.
        /// </summary>
        static IEnumerable<Tuple<Axis, AxisCoupling>> GetCouplings(Axis axis, MachineVariant machine) {
            foreach (var otherAxis in machine.Axes) {
                if (otherAxis == axis) {
                    continue;
                }
                foreach (var c in otherAxis.Couplings) {
                    if (c.CouplingAxisNumber == axis.Number ) {
                        yield return new Tuple<Axis, AxisCoupling>(otherAxis, c);
                    }
                }
            }
        }

        /// <summary>
        /// Strips '#' and turns spaces into underscores. "My Robot" with suffix 0 gives
        /// SafeMaDaKinematics_My_Robot.xml; with suffix 2 it gives
        /// SafeMaDaKinematics_My_Robot_2.xml.
        /// </summary>
        static string GetFileName(string name, uint suffix) {
            var infix = name.Replace("#", string.Empty).Replace(" ", "_");
            if (suffix == 0) {
                return $"SafeMaDaKinematics_{infix}.xml";
            }
            return $"SafeMaDaKinematics_{infix}_{suffix}.xml";
        }

        /// <summary>
        /// Angles are stored as unsigned whole degrees. Negatives are shifted by 360 and the
        /// fraction is truncated, so -90.5 becomes 269 and 45.7 becomes 45.
        /// </summary>
        static void SetFrame(BaseFrameElement frameElement, Frame frame) {
            frameElement.A = frame.A < 0 ? (uint)(360 + frame.A) : (uint)frame.A;
            frameElement.B = frame.B < 0 ? (uint)(360 + frame.B) : (uint)frame.B;
            frameElement.C = frame.C < 0 ? (uint)(360 + frame.C) : (uint)frame.C;

            frameElement.X = frameElement.CreateX();
            SetIntegralAndDecimal(frameElement.X, frame.X);
            frameElement.Y = frameElement.CreateY();
            SetIntegralAndDecimal(frameElement.Y, frame.Y);
            frameElement.Z = frameElement.CreateZ();
            SetIntegralAndDecimal(frameElement.Z, frame.Z);
        }

        /// <summary>
        /// Splits a double into an integer part and up to nine fractional digits, nine being one
        /// less than the ten digits of int.MaxValue so the digits fit in an int. For 12.345 the
        /// result is Integral 12, Decimal 345, DecimalDigits 3. For -0.5, Integral parses "-0" as
        /// 0, so the sign is carried on Decimal as -5 with DecimalDigits 1.
        /// </summary>
        static void SetIntegralAndDecimal(BaseFixed64Element fixe64Element, double value) {
            var numbers = value.ToString("0.00000000000000000000000000000000000000", CultureInfo.InvariantCulture).Split('.');
            fixe64Element.Integral = int.Parse(numbers[0]);
            var d = numbers[1];
            var maxDigits = int.MaxValue.ToString(CultureInfo.InvariantCulture).Length - 1;
            if (d.Length > maxDigits) {
                d = d.Substring(0, maxDigits);
            }
            // After trimming trailing zeros, a whole number such as 7.0 leaves no digits, and both
            // Decimal and DecimalDigits become 0.
            d = d.TrimEnd('0');
            if (d.Length == 0) {
                fixe64Element.Decimal = 0;
                fixe64Element.DecimalDigits = 0;
                return;
            }
            fixe64Element.Decimal = value < 0 ? -int.Parse(d) : int.Parse(d);
            fixe64Element.DecimalDigits = (uint)d.Length;
        }

        /// <summary>
        /// Adds one entry per axis, with JointId zero-based so axis 1 becomes joint 0. Each drive
        /// of the axis gets a device entry carrying the axis's nominal velocity cast to int?.
        /// </summary>
        static void SetKinematicActuatorData(ActuatorDataElement actuatorData, MachineVariant machine) {
            foreach (var axis in machine.Axes) {
                var axisActuatorData = actuatorData.CreateAxisActuatorData();
                actuatorData.AxisActuatorDatas.Add(axisActuatorData);
                axisActuatorData.JointId = (uint)(axis.Number - 1);
                foreach (var drive in axis.GetAllDrives()) {
                    var deviceActuatorData = axisActuatorData.CreateDeviceActuatorData();
                    axisActuatorData.DeviceActuatorDatas.Add(deviceActuatorData);
                    deviceActuatorData.MaxVelocity = (int?)axis.Properties.NominalVelocity;
                }
            }
        }

        /// <summary>
        /// For each drive, the motor-encoder ratio comes from the drive's servo data. The
        /// motor-axis gear ratio comes from the axis, so every drive of an axis shares it. Each
        /// coupling pointing at this axis adds a parameter whose CoupledJoint is the zero-based
        /// number of the declaring axis.
        /// </summary>
        static void SetKinematicPositionData(PositionDataElement positionData, MachineVariant machine) {
            foreach (var axis in machine.Axes) {
                var axisPositionData = positionData.CreateAxisPositionData();
                positionData.AxisPositionDatas.Add(axisPositionData);
                axisPositionData.JointId = (uint)(axis.Number - 1);
                axisPositionData.AxisType = ToAxisType(axis.Properties.AxisType);
                foreach (var drive in axis.GetAllDrives()) {
                    var devicePositionData = axisPositionData.CreateDevicePositionData();
                    axisPositionData.DevicePositionDatas.Add(devicePositionData);
                    devicePositionData.MotorEncoderRatio = devicePositionData.CreateMotorEncoderRatio();
                    devicePositionData.MotorEncoderRatio.Numerator = drive.MotorServoData.RatioMotorEncoder.Numerator;
                    devicePositionData.MotorEncoderRatio.Denominator = drive.MotorServoData.RatioMotorEncoder.Denominator;
                    devicePositionData.MotorAxisRatio = devicePositionData.CreateMotorAxisRatio();
                    devicePositionData.MotorAxisRatio.Numerator = axis.Properties.MotorAxisGearRatio.Numerator;
                    devicePositionData.MotorAxisRatio.Denominator = axis.Properties.MotorAxisGearRatio.Denominator;
                }
                foreach (var coupling in GetCouplings(axis, machine)) {
                    var jointCouplingParameter = axisPositionData.CreateJointCouplingParameters();
                    axisPositionData.JointCouplingParameters.Add(jointCouplingParameter);
                    jointCouplingParameter.CoupledJoint = (uint)(coupling.Item1.Number - 1);
                    jointCouplingParameter.CouplingFactor = jointCouplingParameter.CreateCouplingFactor();
                    jointCouplingParameter.CouplingFactor.Numerator = coupling.Item2.CouplingFactor.Numerator;
                    jointCouplingParameter.CouplingFactor.Denominator = coupling.Item2.CouplingFactor.Denominator;
                }
            }
        }

        /// <summary>
        /// NumberOfJoints counts all axes. The kinematics type is always serial.
        /// </summary>
        static void SetKinematicsDescriptorValues(KinematicsDescriptorElement kinematicsDescriptor, string name, uint suffix, MachineVariant machine) {
            kinematicsDescriptor.NumberOfJoints = (uint)machine.Axes.Count;
            kinematicsDescriptor.TrafoNameSuffix = suffix;
            kinematicsDescriptor.Type = "E_SERIAL_KINEMATICS";
            kinematicsDescriptor.TrafoName = name;
        }

        /// <summary>
        /// Requires a transformation with exactly one entry per machine axis, otherwise it throws
        /// MadaGenerationMissingDataException. Frames are added in transformation order, and the
        /// flange frame follows them.
        /// </summary>
        static void SetTrafoParameters(SerialTrafoElement serialTrafo, MachineVariant machine) {
            if (machine.Transformation == null || machine.Transformation.Axes.Count != machine.Axes.Count) {
                throw new MadaGenerationMissingDataException($"Machine transformation is missing for machine {machine.GetIdentifier().GetDisplayName()}.");
            }
            var frames = machine.Transformation.Axes.Select(a => a.ToFrame());
            foreach (var frame in frames) {
                var axisTrafoParameters = serialTrafo.CreateAxisTrafoParameters();
                serialTrafo.AxisTrafoParameters.Add(axisTrafoParameters);
                axisTrafoParameters.TransformationParameters = axisTrafoParameters.CreateTransformationParameters();
                SetFrame(axisTrafoParameters.TransformationParameters, frame);
            }

            serialTrafo.RobotFlange = serialTrafo.CreateRobotFlange();
            SetFrame(serialTrafo.RobotFlange, machine.Transformation.Flange);
        }

        /// <summary>
        /// Rotatory and endless axes both map to rotational. Undefined yields null, and any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        static string ToAxisType(AxisType axisType) {
            switch (axisType) {
                case AxisType.Undefined:
                    return null;
                case AxisType.Linear:
                    return "LINEAR_AXIS";
                case AxisType.Rotatory:
                case AxisType.Endless:
                    return "ROTATIONAL_AXIS";
                default:
                    throw new ArgumentOutOfRangeException(nameof(axisType), axisType, null);
            }
        }
    }
}
