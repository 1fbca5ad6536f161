/*
 * Builds the axis configuration file for a group of drives, registers it in the shared file model
 * and returns its relative path. GenerateMadaFile first checks the model for a file at the same
 * path. If one exists, it either reuses that file, when drive files are shared, or picks a
 * numbered name. It then takes axis-wide data from the first drive and adds one tool motor per
 * drive. Each tool motor asks the factory to generate its motor, servo, control and
 * additional-function files. Version checks against VersionToGenerateFor decide whether mastering,
 * brake-test and extra motor fields are written.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Configuration;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class AxisFileFileGenerator : MadaFileGenerator
    {
        /// <summary>
        /// Prefixed to every relative path, so manifests hold absolute paths, and the collision
        /// check below compares those.
        /// </summary>
        private const string AbsoluteAxisPathPattern = @"Config:\User\Common\";
        /// <summary>
        /// The axis identifier fills {0}; for example "E1" gives Mada\NGAxis\E1.xml.
        /// </summary>
        private const string RelativeAxisPathPattern = @"Mada\NGAxis\{0}.xml";

        public AxisFileFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) : base(madaFileGeneratorFactory, madaFileModel, parametersFactory, environmentContext)
        {
        }

        /// <summary>
        /// Returns null and adds nothing when there is no DeviceController. drives[0] is read for
        /// logging after the loop, so the list needs at least one drive.
        /// </summary>
        public virtual string GenerateMadaFile([NotNull] IList<IDrive> drives, string axisIdentifier, string machineNameEntry)
        {
            if(drives == null)
            {
                throw new System.ArgumentNullException("drives");
            }
            if(this.DeviceController == null)
            {
                return null;
            }

            var version = GetVersion();

            string computedAxisIdentifier = axisIdentifier;
            string relativeFilePath = string.Format(RelativeAxisPathPattern, computedAxisIdentifier);
            string aboluteFilePath = AbsoluteAxisPathPattern + relativeFilePath;
            // An exact match on the absolute path counts as a collision; GetUniqueDriveFileName
            // matches more loosely with EndsWith on the relative path.
            bool axisFileAlreadyDefined = MadaFileModel.MadaFiles.Any(file => file.Manifest.ActionParameter.Equals(aboluteFilePath));

            if(axisFileAlreadyDefined)
            {
                // With sharing on, the caller gets the existing file's path and no second axis
                // file is built.
                if(MadaComponentConfiguration.ShareDriveFiles)
                {
                    return relativeFilePath;
                }

                // Only computedAxisIdentifier takes the suffix; the original axisIdentifier is
                // still passed on to the motor and servo generators.
                computedAxisIdentifier = GetUniqueDriveFileName(axisIdentifier);
                relativeFilePath = string.Format(RelativeAxisPathPattern, computedAxisIdentifier);
                aboluteFilePath = AbsoluteAxisPathPattern + relativeFilePath;
            }

            var axisFile = new AxisFile(version, aboluteFilePath)
            {
                Manifest = new ExternalFileManifest
                {
                    ElementType = "Config",
                    ActionParameter = aboluteFilePath,
                    AdditionType = ExternalFileAdditionType.OverwriteIfNewerVersion
                },
                KrcVersion = this.VersionToGenerateFor,
                Machine =
                {
                    Name = machineNameEntry
                },
                AxisData =
                {
                    Simulation = GetSimulation(drives)
                }
            };

            // Each drive becomes one tool motor, and the tool motors are added in list order.
            for(int driveIndex = 0; driveIndex < drives.Count; driveIndex++)
            {
                var drive = drives[driveIndex];
                var driveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);
                // Type, mode, delays, inversion and mastering come from the first drive only; the
                // same parameters of later drives are not read.
                if(driveIndex == 0)
                {
                    axisFile.AxisData.Type = driveParameters.Type.Value.ToString();
                    axisFile.AxisData.Mode = "StandAlone";
                    axisFile.AxisData.MessageDisable = driveParameters.MessageDisable.Value;
                    axisFile.Delay.ActValue = driveParameters.DelayActValue.Value;
                    axisFile.Delay.CmdValue = driveParameters.DelayCmdValue.Value;

                    axisFile.Inversion = new Inversion();
                    axisFile.Inversion.Position = driveParameters.InversionPosition.Value;
                    axisFile.Inversion.Velocity = driveParameters.InversionVelocity.Value;
                    axisFile.Inversion.Torque = driveParameters.InversionTorque.Value;

                    if(VersionToGenerateFor >= new System.Version("8.3.0.0"))
                    {
                        axisFile.Mastering = new Mastering();
                        axisFile.Mastering.ChannelName = driveParameters.MasteringChannelName.Value;
                        axisFile.Mastering.Type = driveParameters.MasteringType.Value;
                    }
                }

                // The suffixed identifier names the control files, while the unsuffixed one names
                // the motor and servo files.
                CreateToolMotor(drives, drive, machineNameEntry, computedAxisIdentifier, axisFile, axisIdentifier, driveParameters, driveIndex);

                CreateLinkedSensorsData(drive, axisFile);

                if (VersionToGenerateFor >= new System.Version(8,4))
                {
                    CreateBrakeTestData(drive, axisFile);
                }
            }

            // Only the first drive's node and name appear in the log line.
            var node = drives[0].GetNode();
            Logger.Info("DriveFile for Node:'{0}', Drive: '{1}' successfully generated", node.DisplayName, drives[0].DisplayName);
            MadaFileModel.AddFile(axisFile);
            return relativeFilePath;
        }

        /// <summary>
        /// Returns the axis name unchanged for a robot node or a single drive. Otherwise the slave
        /// pattern is formatted with the 1-based index and appended; for example, the second drive
        /// (index 1) formats the pattern with 2.
        /// </summary>
        private string ComputeControlFileName(IList<IDrive> drives, IDrive drive, string axisFileName, int toolMotorIndex)
        {
            // A node without a kinematic machine is treated as not a robot.
            var kinematicMachine = drive.GetNode().KinematicMachine;
            if((kinematicMachine != null && kinematicMachine.IsRobot)
                || drives.Count <= 1)
            {
                return axisFileName;
            }
            var fileNameSlavePart = string.Format(MadaComponentConfiguration.ControlFilesNamePattern, toolMotorIndex + 1);
            var controlFileName = string.Format("{0}{1}", axisFileName, fileNameSlavePart);
            return controlFileName;
        }

        /// <summary>
        /// Takes the axis velocity from the drive's own node and the safety factor from the first
        /// robot of the device controller.
        /// </summary>
        private void CreateBrakeTestData(IDrive drive, AxisFile axisFile)
        {
            var node = drive.GetNode();
            var nodeParameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(node, EnvironmentContext);

            var kinematicMachine = MadaServices.GetRobotsFromDeviceController(DeviceController).FirstOrDefault();
            var machineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, EnvironmentContext);

            axisFile.BrakeTest = new AxisFileBrakeTestElement();
            axisFile.BrakeTest.AxisVel = nodeParameters.BrakeTestAxisVel.Value;
            axisFile.BrakeTest.SafetyFactor = machineParameters.BrakeTestMaxSafetyFactor.Value;
        }

        /// <summary>
        /// Adds a linked sensor only when the drive has a kinematic node and its first
        /// ResolverMotorLink sink is of type PositionTracker. DriveSide and ForwardMastering are
        /// copied only when defined.
        /// </summary>
        private void CreateLinkedSensorsData(IDrive drive, AxisFile axisFile)
        {
            if (drive.KinematicNode != null)
            {
                var nodeParameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(drive.KinematicNode, EnvironmentContext);

                var positionTracker = drive.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault();
                if(positionTracker != null && positionTracker.ComponentType == "PositionTracker")
                {
                    var linkedSensor = new LinkedSensor();
                    linkedSensor.ID = MadaServices.GetPositionTrackerId(positionTracker);
                    if (nodeParameters.DriveSide.Exists)
                    {
                        linkedSensor.DriveSide = nodeParameters.DriveSide.Value;
                    }
                    if (nodeParameters.ForwardMastering.Exists)
                    {
                        linkedSensor.ForwardMastering = nodeParameters.ForwardMastering.Value;
                    }
                    axisFile.LinkedSensors.Add(linkedSensor);
                }
            }
        }

        /// <summary>
        /// i is the drive's index in drives. The four sub-file generators run inside the
        /// initializer, so building a tool motor also adds those files to the model.
        /// </summary>
        private void CreateToolMotor(IList<IDrive> drives, IDrive drive, string machineName, string axisFileName, AxisFile axisFile, string axisIdentifier, IDriveParametersKrc driveParameters, int i)
        {
            var controlFileName = ComputeControlFileName(drives, drive, axisFileName, toolMotorIndex: i);
            var toolMotor = new ToolMotor
            {
                RampStopTime = driveParameters.RampStopTime.Value,
                MaximalEnergy = driveParameters.MaximalEnergy.Value,
                ExtTorqueOfInertia = driveParameters.ExtTorqueOfInertia.Value,
                RampUpTimeUnderLoad = driveParameters.RampUpTimeUnderLoad.Value,
                MotorFile = MadaFileGeneratorFactory.GetMadaFileGenerator<MotorFileGenerator>().GenerateMadaFile(drive, axisIdentifier),
                ServoFile = MadaFileGeneratorFactory.GetMadaFileGenerator<ServoFileGenerator>().GenerateMadaFile(drive, axisIdentifier),
                ParameterFile = MadaFileGeneratorFactory.GetMadaFileGenerator<DriveCtrlFileGenerator>().GenerateMadaFile(drive, controlFileName, machineName),
                AdditionalFunctionFile = MadaFileGeneratorFactory.GetMadaFileGenerator<CtrlAdditionalFunctionFileGenerator>().GenerateMadaFile(drive, controlFileName)
            };

            // These fields need version 8.7.1 or later. The two continuous-current values are
            // written only as a pair: if either is missing, neither is set.
            if (VersionToGenerateFor >= new System.Version(8,7,1))
            {
                if (driveParameters.RampStopTimeWithBrake.Exists)
                {
                    toolMotor.RampStopTimeWithBrake = driveParameters.RampStopTimeWithBrake.Value;
                }

                if (driveParameters.SwbTrqFactor.Exists)
                {
                    toolMotor.SwbTrqFactor = driveParameters.SwbTrqFactor.Value;
                }

                if (driveParameters.ContinuousCurrent.Exists && driveParameters.ContinuousCurrentTime.Exists)
                {
                    toolMotor.ContinuousCurrent = driveParameters.ContinuousCurrent.Value;
                    toolMotor.ContinuousCurrentTime = driveParameters.ContinuousCurrentTime.Value;
                }
            }

            axisFile.ToolMotors.Add(toolMotor);

            if(driveParameters.KtCharacteristic.Exists)
            {
                toolMotor.KtCharacteristic = driveParameters.KtCharacteristic.Value;
            }

            toolMotor.Monitoring = new Monitoring
            {
                PositionLag = driveParameters.MonitoringPositionLag.Value,
                PositionLagSoft = driveParameters.MonitoringPositionLagSoft.Value,
                Speed = driveParameters.MonitoringSpeed.Value,
                SpeedLag = driveParameters.MonitoringSpeedLag.Value
            };

            toolMotor.AdditionalBrake = GetAdditionalBrakeElement(driveParameters);

            toolMotor.Limit = new Limit
            {
                Current = driveParameters.LimitCurrent.Value,
                Speed = driveParameters.LimitSpeed.Value
            };

            // Unlike CreateLinkedSensorsData, any first sink on ResolverMotorLink qualifies here,
            // whatever its type. The third argument of each Getter is the fallback passed to the
            // helper, such as "[1/1]" for the gear ratio.
            var positionTracker = drive.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault();
            if (positionTracker != null)
            {
                toolMotor.ExternalSensor = new ExternalSensor
                {
                    GearRatio = PositionSensorHelper.Getter<string>(positionTracker, "Mada/Krc/GearRatio", "[1/1]"),
                    MaxSpeedLag = PositionSensorHelper.Getter<double>(positionTracker, "Mada/Krc/MaxSpeedLag", 1000d),
                    PosEncPolePairNumber = PositionSensorHelper.Getter<int>(positionTracker, "Mada/Krc/PosEncPolePairNumber", 1),
                    Type = PositionSensorHelper.Getter<string>(positionTracker, "Mada/Krc/Type", SensorType.Rotator.ToString())
                };
            }
        }

        /// <summary>
        /// Returns null, leaving the element out, unless all four timing and torque values exist.
        /// DisableShortCircuitStop is read without an Exists check.
        /// </summary>
        private AdditionalBrake GetAdditionalBrakeElement(IDriveParametersKrc drive)
        {
            if (drive.AdditionalBrakeOpenTime.Exists
                && drive.AdditionalBrakeCloseTime.Exists
                && drive.AdditionalBrakeDelayTime.Exists
                && drive.AdditionalBrakeHoldingTorque.Exists)
            {
                return new AdditionalBrake
                {
                    OpenTime = drive.AdditionalBrakeOpenTime.Value,
                    CloseTime = drive.AdditionalBrakeCloseTime.Value,
                    DelayTime = drive.AdditionalBrakeDelayTime.Value,
                    HoldingTorque = drive.AdditionalBrakeHoldingTorque.Value,
                    DisableShortCircuitStop = drive.AdditionalBrakeDisableShortCircuitStop.Value
                };
            }

            return null;
        }

        /// <summary>
        /// Scans the drives in order, and the first decisive drive wins. A synchro-move gun gives
        /// "On_Silent"; an explicit mode other than On gives "Off". Drives without the parameter
        /// count as On. For example, [Off drive, gun drive] yields "Off", while [gun drive, Off
        /// drive] yields "On_Silent".
        /// </summary>
        private string GetSimulation(IEnumerable<IDrive> drives)
        {
            foreach(var drive in drives)
            {
                if(drive.GetNode().KinematicMachine.IsSynchroMoveGun())
                {
                  return "On_Silent";
                }

                var driveParameters = ParametersFactory.GetParameters<IDriveParameters>(drive, EnvironmentContext);
                if(driveParameters.MotionDriverSimulation.Exists
                    && driveParameters.MotionDriverSimulation.Value != DriveSimulationMode.On)
                {
                    return DriveSimulationMode.Off.ToString();
                }
            }

            return DriveSimulationMode.On.ToString();
        }

        /// <summary>
        /// Tries suffixes 1, 2, 3 and so on in order until no manifest path ends with the
        /// candidate's relative path. For example, if the name with 1 is taken and the name with 2
        /// is free, the name with 2 is returned. The loop ends because the model holds finitely
        /// many files.
        /// </summary>
        private string GetUniqueDriveFileName(string axisIdentifier)
        {
            int i = 1;
            string proposedAxisIdentifier;
            while(true)
            {
                proposedAxisIdentifier = string.Format("{0}{1}{2}", axisIdentifier, MadaComponentConfiguration.SlaveFileNamePattern, i);
                string relativePath = string.Format(RelativeAxisPathPattern, proposedAxisIdentifier);
                if(!MadaFileModel.MadaFiles.Any(file => file.Manifest.ActionParameter.EndsWith(relativePath)))
                {
                    break;
                }
                i++;
            }

            return proposedAxisIdentifier;
        }
    }
}
