/*
 * Copies the values of per-channel axis XML files into the machine data of kinematic joints and
 * their drives. ImportData hands each drive channel to ImportAxisGroup. ImportAxisGroup loads the
 * drive-tech model, uses it to resolve the channel's axis file, and loads that axis model,
 * assigning TargetFile just before each GetFileModel call. It stops without changes if the axis
 * model or its tool motors are missing, or if the tool-motor count differs from the channel's
 * total drive count. Otherwise each wrapper receives axis settings, inversion, per-drive
 * tool-motor data and delay values. Tool motors are matched to drives by position, and each
 * wrapper takes a contiguous slice of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileModel.NextGenDriveTech;
using BelneVel.MadaConfig.FileModel.NGAxis;
using Axis = BelneVel.MadaConfig.FileModel.NGAxis.Axis;

namespace BelneVel.MadaConfig.MadaImport.FileImporter
{
    public class NextGenAxisImporter : XmlMadaImporter
    {
        /// <summary>
        /// Reloaded for every channel in ImportAxisGroup and used only to resolve that channel's
        /// axis file path.
        /// </summary>
        private DriveTech driveTechFileModel;

        public NextGenAxisImporter(IDeviceController deviceController, IServiceProvider serviceProvider,
            IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisList)
            : base(deviceController, serviceProvider, externalFileProvider, axisList)
        {
            // All file paths in this importer, including the drive-tech file and the axis file
            // folder, come from this default provider.
            FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        protected override void ImportData()
        {
            // Each channel is handled on its own, so an early return for one channel leaves the
            // others to be imported; an exception, however, ends the loop.
            foreach (DriveChannel driveChannel in AxisList) {
                ImportAxisGroup(driveChannel);
            }
        }

        protected override void PreImportActions()
        {
        }

        /// <summary>
        /// Writes mode, type, simulation flag and MessageDisable to the joint; a missing AxisData
        /// section leaves all four untouched.
        /// </summary>
        private static void ImportAxisSettings(Axis axis, IKinematicNodeWrapper kinematicNodeWrapper)
        {
            if (axis.AxisData == null) {
                return;
            }

            // The mode is mapped by name through Enum.Parse, so the file's mode enum and
            // AxisModeExecution must share member names, or Enum.Parse throws ArgumentException.
            kinematicNodeWrapper.KinematicNode.Joint.AxisMode =
                (AxisModeExecution) Enum.Parse(typeof(AxisModeExecution), axis.AxisData.Mode.ToString());
            switch (axis.AxisData.Type) {
                case axisType.Rotator: {
                    kinematicNodeWrapper.KinematicNode.Joint.AxisType = AxisTypeEnum.rotational; break;
                }
                case axisType.Translator: {
                    kinematicNodeWrapper.KinematicNode.Joint.AxisType = AxisTypeEnum.translational; break;
                }
                case axisType.Spindle: {
                    kinematicNodeWrapper.KinematicNode.Joint.AxisType = AxisTypeEnum.spindle; break;
                }
                // Any axis type other than Rotator, Translator or Spindle aborts the import with
                // this exception.
                default: throw new ArgumentOutOfRangeException();
            }

            // Simulation is true only for the On value; every other value turns it off.
            kinematicNodeWrapper.KinematicNode.Joint.Simulation = axis.AxisData.Simulation == simulationType.On;
            kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "MessageDisable").ParameterValue = axis.AxisData.MessageDisable;
        }

        /// <summary>
        /// Inversion is optional; when present, its position, velocity and torque go to the joint's
        /// machine data, not to a drive's.
        /// </summary>
        private static void ImportInversionNode(Axis axis, IKinematicNodeWrapper kinematicNodeWrapper)
        {
            if (axis.Inversion == null) {
                return;
            }

            kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "InversionPosition").ParameterValue = axis.Inversion.Position;
            kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "InversionVelocity").ParameterValue = axis.Inversion.Velocity;
            kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "InversionTorque").ParameterValue = axis.Inversion.Torque;
        }

        /// <summary>
        /// Limit values are written per drive, into that drive's own machine data.
        /// </summary>
        private static void ImportLimitNode(AxisToolMotor toolMotor, IDrive drive, IMadaParameterProvider madaParameterProvider)
        {
            madaParameterProvider.GetMadaByName(drive.MachineData, "LimitCurrent").ParameterValue = toolMotor.Limit.Current;
            madaParameterProvider.GetMadaByName(drive.MachineData, "LimitSpeed").ParameterValue = toolMotor.Limit.Speed;
        }

        /// <summary>
        /// Copies the four monitoring values of one tool motor into its drive's machine data.
        /// </summary>
        private static void ImportMonitoringNode(AxisToolMotor toolMotor, IDrive drive, IMadaParameterProvider madaParameterProvider)
        {
            madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringPositionLag").ParameterValue = toolMotor.Monitoring.PositionLag;
            madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringPositionLagSoft").ParameterValue = toolMotor.Monitoring.PositionLagSoft;
            madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringSpeed").ParameterValue = toolMotor.Monitoring.Speed;
            madaParameterProvider.GetMadaByName(drive.MachineData, "MonitoringSpeedLag").ParameterValue = toolMotor.Monitoring.SpeedLag;
        }

        /// <summary>
        /// Copies the inertia, energy and ramp-time attributes of one tool motor into its drive's
        /// machine data.
        /// </summary>
        private static void ImportMotorAttributes(AxisToolMotor toolMotor, IDrive drive, IMadaParameterProvider madaParameterProvider)
        {
            madaParameterProvider.GetMadaByName(drive.MachineData, "ExtTorqueOfInertia").ParameterValue = toolMotor.ExtTorqueOfInertia;
            madaParameterProvider.GetMadaByName(drive.MachineData, "MaximalEnergy").ParameterValue = toolMotor.MaximalEnergy;
            madaParameterProvider.GetMadaByName(drive.MachineData, "RampUpTimeUnderLoad").ParameterValue = toolMotor.RampUpTimeUnderLoad;
            madaParameterProvider.GetMadaByName(drive.MachineData, "RampStopTime").ParameterValue = toolMotor.RampStopTime;
        }

        /// <summary>
        /// Steps must run in this order: TargetFile first points at the drive-tech file, and only
        /// the model loaded from it can resolve the axis file path that TargetFile is switched to
        /// next.
        /// </summary>
        private void ImportAxisGroup(DriveChannel driveChannel)
        {
            TargetFile = FilePathProvider.GetPath(ConfigFiles.NextgenDriveTech);
            driveTechFileModel = GetFileModel<DriveTech>();
            TargetFile = GetPathToAxisFile(driveChannel, driveTechFileModel, FilePathProvider);

            Axis axis = GetFileModel<Axis>();
            if (axis == null) {
                return;
            }

            if (axis.ToolMotor == null) {
                return;
            }

            // Example: wrappers with 1 and 2 drives need exactly 3 tool motors; with 2 or 4, the
            // whole channel is skipped and no joint of it changes.
            if (axis.ToolMotor.Length != driveChannel.Cast<IKinematicNodeWrapper>().Sum(w => w.KinematicNode.Joint.Drives.Count)) {
                return;
            }

            // Each wrapper gets all four sections before the next wrapper starts.
            foreach (IKinematicNodeWrapper kinematicNodeWrapper in driveChannel) {
                ImportAxisSettings(axis, kinematicNodeWrapper);
                ImportInversionNode(axis, kinematicNodeWrapper);
                ImportToolMotors(axis, kinematicNodeWrapper);
                ImportDelayNode(axis, kinematicNodeWrapper);
            }
        }

        /// <summary>
        /// Delay values belong to the joint, so they are written once per wrapper, not once per
        /// drive.
        /// </summary>
        private void ImportDelayNode(Axis axis, IKinematicNodeWrapper kinematicNodeWrapper)
        {
            kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "DelayActValue").ParameterValue = axis.Delay.ActValue;
            kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "DelayCmdValue").ParameterValue = axis.Delay.CmdValue;
        }

        /// <summary>
        /// Drive i of this joint uses tool motor drivesStartingIndex + i; for the first wrapper
        /// with 2 drives, that is ToolMotor[0] and ToolMotor[1]. The count check in ImportAxisGroup
        /// keeps these indexes within the array.
        /// </summary>
        private void ImportToolMotors(Axis axis, IKinematicNodeWrapper kinematicNodeWrapper)
        {
            int drivesStartingIndex = GetFirstToolMotorIndex(kinematicNodeWrapper);

            for (int i = 0; i < kinematicNodeWrapper.KinematicNode.Joint.Drives.Count; i++) {
                IDrive drive = kinematicNodeWrapper.KinematicNode.Joint.Drives[i];
                AxisToolMotor toolMotor = axis.ToolMotor[drivesStartingIndex + i];

                ImportMotorAttributes(toolMotor, drive, kinematicNodeWrapper.MadaParameterProvider);
                ImportMonitoringNode(toolMotor, drive, kinematicNodeWrapper.MadaParameterProvider);
                ImportLimitNode(toolMotor, drive, kinematicNodeWrapper.MadaParameterProvider);
                // Only the bare file name becomes the display name: a MotorFile of "motors/M1.xml"
                // gives "M1".
                drive.Motor.DisplayName = Path.GetFileNameWithoutExtension(toolMotor.MotorFile);
                drive.Servo.DisplayName = Path.GetFileNameWithoutExtension(toolMotor.ServoFile);
            }
        }

        /// <summary>
        /// Returns the axis file path for a channel, preferring the drive-tech entry whose ID
        /// matches the channel id.
        /// </summary>
        /// <summary>
        /// The drive count of the wrappers ahead of this one in its channel is the first
        /// tool-motor index for its drives; with one drive ahead and two here, entries 1 and 2 are used.
        /// </summary>
        internal static int GetFirstToolMotorIndex(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // The wrapper's position in its parent channel fixes how many earlier wrappers are
            // summed; the first wrapper sums none and gets 0.
            int wrapperIndex = kinematicNodeWrapper.ParentDriveChannel.IndexOf(kinematicNodeWrapper);
            return kinematicNodeWrapper.ParentDriveChannel.Cast<IKinematicNodeWrapper>()
                .Take(wrapperIndex).Sum(w => w.KinematicNode.Joint.Drives.Count);
        }

        /// <summary>
        /// Takes the first drive-tech axis entry whose ID equals the channel id; if no entry
        /// matches, it falls back to the channel's own AxisFile inside the axis folder.
        /// </summary>
        internal static string GetPathToAxisFile(DriveChannel driveChannel, DriveTech driveTechFileModel, IFilePathProvider filePathProvider)
        {
            foreach (FileModel.NextGenDriveTech.Axis axisModel in driveTechFileModel.AxisConfig) {
                if (axisModel.ID != driveChannel.DriveChannelId) {
                    continue;
                }

                // Keeps only the text after the last '/': "cfg/Axis1.xml" gives "Axis1.xml", and a
                // name without '/' is kept whole because LastIndexOf returns -1.
                string pathToFile = axisModel.ConfigFile.Substring(axisModel.ConfigFile.LastIndexOf('/') + 1);

                // Joined by plain concatenation, so the folder returned by the provider is used as
                // a direct prefix of the file name.
                return filePathProvider.GetAxisFilePath() + pathToFile;
            }

            // Path.Combine adds a separator when needed, unlike the concatenation used for a
            // matched entry.
            return Path.Combine(filePathProvider.GetAxisFilePath(), driveChannel.AxisFile);
        }
    }
}
