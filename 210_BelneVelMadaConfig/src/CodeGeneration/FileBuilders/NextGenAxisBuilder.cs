using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileHelper;
using BelneVel.MadaConfig.FileModel.NGAxis;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    using System.IO;
    using Axis = BelneVel.MadaConfig.FileModel.NGAxis.Axis;
    using Version = BelneVel.MadaConfig.FileHelper.Version;

    /// <summary>
    /// Class for the creation of the configuration file "NextgenAxis".
    /// NextGenAxis is the file where all MADAs for the configuration of a robot are stored.
    /// </summary>
    public class NextGenAxisBuilder : XmlFileBuilder
    {
        // Contains all moveable axis of the robot e.g. Drive axis, KRL axis or C-Axis.
        private readonly List<DriveChannel> axisGroups;

        /// <summary>
        /// Motors of simulated joints are collected here with the additional-function path they
        /// would have got. Entries are added on every Build and never cleared, and adding the same
        /// motor object twice throws.
        /// </summary>
        private readonly Dictionary<AxisToolMotor, string> simulatedMotors = new Dictionary<AxisToolMotor, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="NextGenAxisBuilder"/> class.
        /// </summary>
        /// <param name="deviceController">Represents the DeviceControllerImpl which contains every object of the platform model.</param>
        /// <param name="serviceProvider">The ServiceProvider.</param>
        /// <param name="externalFileProvider">The ExternalFileProvider.</param>
        /// <param name="axisGroups">All axis groups.</param>
        public NextGenAxisBuilder(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, List<DriveChannel> axisGroups)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisGroups = axisGroups;
            // The default path provider is used, so axis files and the relative control-file paths
            // of the tool motors come from the same layout.
            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        /// <summary>
        /// Executes actions before the building step.
        /// </summary>
        /// <param name="model">The platform model.</param>
        public override void DoPreBuildActions(IPlatformModel model)
        {
            // Nothing special to do for now
            return;
        }

        /// <summary>
        /// Executes actions before the plausibility check.
        /// </summary>
        /// <returns>A <see cref="IPlausibilityCheckResult"/>.</returns>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            var plausibilityCheckResult = new PlausibilityCheck.PlausibilityCheckResult { ResultName = "NGAxisCheck" };

            return plausibilityCheckResult;
        }

        /// <summary>
        /// Writes the "NextgenAxis1.xml" file which contains all the MADAs.
        /// </summary>
        /// <param name="model">The platform model.</param>
        public override void Build(IPlatformModel model)
        {
            var buildResults = new List<IBuildResult>();

            // One axis file per axis group, named by the group's ExternalAxisStartIndex. Two
            // groups with the same start index resolve to the same path.
            foreach (var axisGroup in this.axisGroups)
            {
                var fileModel = new Axis();

                // Each node builder sets a separate property of the fresh file model, so the order
                // of these calls does not affect the result.
                CreateFileHeader(model, fileModel);
                CreateAxisDataNode(fileModel, axisGroup);
                CreateInversionNode(fileModel, axisGroup);
                CreateDelayNode(fileModel, axisGroup);
                // This call is not static because it reads FilePathProvider and records simulated
                // motors in simulatedMotors.
                this.CreateToolMotorNodes(fileModel, axisGroup);

                // SaveToNewExternalFile is used because the axis file is built from scratch each
                // time and nothing is carried over from an existing file.
                var buildResult = this.ExternalFileProvider.SaveToNewExternalFile(fileModel, this.FilePathProvider.GetAxisFilePath(axisGroup.ExternalAxisStartIndex));
                buildResults.Add(buildResult);
            }

            // Results are collected first and handed to the model in one call after all groups are
            // written.
            model.AddBuildResults(buildResults);
        }

        /// <summary>
        /// Creates the "Version" and "Machine" node of the current Axis file.
        /// </summary>
        /// <param name="model">The PlatformModel.</param>
        /// <param name="fileModel">The axis file model.</param>
        private static void CreateFileHeader(IPlatformModel model, Axis fileModel)
        {
            // The schema version of the axis file is fixed at "4" and is independent of the
            // controller version taken from the profile.
            fileModel.Version = new Version
            {
                Label = string.Empty,
                Info = new Info
                {
                    Version = model.Profile.ControllerVersion
                },
                Schema = new Schema
                {
                    Version = "4"
                }
            };
            fileModel.Machine = new machineType { Name = model.Profile.TargetDevice.DisplayName };
        }

        /// <summary>
        /// Creates the "AxisData" node of the current file.
        /// </summary>
        /// <param name="axis">Reference to the axis filemodel.</param>
        /// <param name="driveChannel">The drive channel, containing motor parameters.</param>
        private static void CreateAxisDataNode(Axis axis, DriveChannel driveChannel)
        {
            // Simulation is a bool on the drive channel and maps to the In or Out value of the
            // file's enum.
            axis.AxisData = new AxisData
            {
                Mode = driveChannel.AxisMode,
                Type = driveChannel.DriveType,
                Simulation = driveChannel.Simulation ? simulationType.On : simulationType.Off,
                MessageDisable = driveChannel.MessageDisable
            };
        }

        /// <summary>
        /// Creates the "Inversion" node of the current file.
        /// </summary>
        /// <param name="axis">Reference to the axis filemodel.</param>
        /// <param name="driveChannel">The drive channel, containing the inversion parameters.</param>
        private static void CreateInversionNode(Axis axis, DriveChannel driveChannel)
        {
            axis.Inversion = new AxisInversion
            {
                Position = driveChannel.InversionPosition,
                Torque = driveChannel.InversionTorque,
                Velocity = driveChannel.InversionVelocity
            };
        }

        /// <summary>
        /// Creates the limit node of the tool motor.
        /// </summary>
        /// <param name="toolMotor">The toolMotor which shall receive the limit settings.</param>
        /// <param name="drive">The drive from which the limit settings shall be received.</param>
        /// <param name="madaParameterProvider">The mada parameter provider.</param>
        private static void CreateLimitNode(AxisToolMotor toolMotor, IDrive drive, IMadaParameterProvider madaParameterProvider)
        {
            toolMotor.Limit = new AxisToolMotorLimit
            {
                Current = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "LimitCurrent").ParameterValue, CultureInfo.InvariantCulture),
                Speed = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "LimitSpeed").ParameterValue, CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Creates the delay node for axes.
        /// </summary>
        /// <param name="axis">The axis class.</param>
        /// <param name="driveChannel">Contains the parameters.</param>
        private static void CreateDelayNode(Axis axis, DriveChannel driveChannel)
        {
            axis.Delay = new AxisDelay
            {
                ActValue = driveChannel.ActValue,
                CmdValue = driveChannel.CmdValue
            };
        }

        /// <summary>
        /// Creates the monitoring node of the tool motor.
        /// </summary>
        /// <param name="toolMotor">The toolMotor which shall receive the monitoring settings.</param>
        /// <param name="drive">The drive from which the monitoring settings shall be received.</param>
        /// <param name="madaParameterProvider">The mada parameter provider.</param>
        private static void CreateMonitoringNode(AxisToolMotor toolMotor, IDrive drive, IMadaParameterProvider madaParameterProvider)
        {
            // The four monitoring values come from the drive's machine data, not from the motor's.
            toolMotor.Monitoring = new AxisToolMotorMonitoring
            {
                PositionLag = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringPositionLag").ParameterValue, CultureInfo.InvariantCulture),
                PositionLagSoft = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringPositionLagSoft").ParameterValue, CultureInfo.InvariantCulture),
                Speed = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringSpeed").ParameterValue, CultureInfo.InvariantCulture),
                SpeedLag = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringSpeedLag").ParameterValue, CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Creates ToolMotors for each drive of the axis.
        /// </summary>
        /// <param name="axis">The AxisFilemodel.</param>
        /// <param name="axisGroup">Contains all drives of the axis.</param>
        private void CreateToolMotorNodes(Axis axis, IEnumerable<IKinematicNodeWrapper> axisGroup)
        {
            // There is one tool motor per drive of every node in the group, in node order and then
            // drive order. A group with no drives gets an empty array.
            var toolMotors = new List<AxisToolMotor>();
            foreach (var item in axisGroup)
            {
                foreach (var drive in item.KinematicNode.Joint.Drives)
                {
                    var toolMotor = new AxisToolMotor();
                    // Attributes are set first because they decide whether the motor goes to
                    // simulatedMotors.
                    CreateMotorAttributes(toolMotor, drive, item);
                    CreateMonitoringNode(toolMotor, drive, item.MadaParameterProvider);
                    CreateLimitNode(toolMotor, drive, item.MadaParameterProvider);

                    toolMotors.Add(toolMotor);
                }
            }

            axis.ToolMotor = toolMotors.ToArray();
        }

        /// <summary>
        /// Sets the attributes of the tool motor.
        /// </summary>
        /// <param name="toolMotor">The toolMotor which shall receive the new settings.</param>
        /// <param name="drive">The drive which contains the new parameters.</param>
        /// <param name="kinematicNodeWrapper">The node wrapper containing the parameter technology.</param>
        private void CreateMotorAttributes(AxisToolMotor toolMotor, IDrive drive, IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var madaParameterProvider = kinematicNodeWrapper.MadaParameterProvider;
            toolMotor.ExtTorqueOfInertia = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "ExtTorqueOfInertia").ParameterValue, CultureInfo.InvariantCulture);
            toolMotor.MaximalEnergy = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "MaximalEnergy").ParameterValue, CultureInfo.InvariantCulture);
            toolMotor.RampUpTimeUnderLoad = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "RampUpTimeUnderLoad").ParameterValue, CultureInfo.InvariantCulture);
            toolMotor.RampStopTime = Convert.ToDouble(madaParameterProvider.GetMadaByName(drive.MachineData, "RampStopTime").ParameterValue, CultureInfo.InvariantCulture);
            // Motor and servo paths are built from display names, so a name containing path or
            // XML-unsafe characters ends up in the path as it is.
            toolMotor.MotorFile = "Motor/" + drive.Motor.DisplayName + ".xml";
            toolMotor.ServoFile = "Servofile/" + drive.Servo.DisplayName + ".xml";

            // The control-file paths are indexed by the node's AxisIndex, not by the group's
            // ExternalAxisStartIndex.
            toolMotor.ParameterFile = this.FilePathProvider.GetRelativeCtrlFilePath(kinematicNodeWrapper.AxisIndex, ConfigFiles.KrcAxis);

            var additionalFunctionFile = this.FilePathProvider.GetRelativeCtrlAddFuncFilePath(kinematicNodeWrapper.AxisIndex, ConfigFiles.KrcAxis);
            // Only real joints get AdditionalFunctionFile. For a simulated joint the attribute is
            // left unset and the path is kept aside in simulatedMotors.
            if (!kinematicNodeWrapper.KinematicNode.Joint.Simulation)
            {
                toolMotor.AdditionalFunctionFile = additionalFunctionFile;
            }
            else
            {
                this.simulatedMotors.Add(toolMotor, additionalFunctionFile);
            }
        }
    }
}
