using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileHelper;
using BelneVel.MadaConfig.FileModel.SimuAxis;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    using Version = BelneVel.MadaConfig.FileHelper.Version;

    /// <summary>
    /// Class for the creation of a simuaxes file.
    /// SimuAxes saves the meta data for simulated axes.
    /// </summary>
    public class SimuAxisBuilder : XmlFileBuilder
    {
        // Contains all moveable axis of the robot e.g. Drive axis, KRL axis or C-Axis.
        private readonly IEnumerable<DriveChannel> axisGroups;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimuAxisBuilder"/> class.
        /// </summary>
        /// <param name="deviceController">Represents the DeviceController which contains every object of the platform model.</param>
        /// <param name="serviceProvider">The ServiceProvider.</param>
        /// <param name="externalFileProvider">The ExternalFileProvider.</param>
        /// <param name="axisGroups">All axis groups.</param>
        public SimuAxisBuilder(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisGroups)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
            // Each drive channel gets its own simuaxis file, named by its ExternalAxisStartIndex.
            this.axisGroups = axisGroups;
            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.SimuAxes);
        }

        /// <summary>
        /// Writes the simuaxis1.xml file.
        /// </summary>
        /// <param name="model">The platform model.</param>
        public override void Build(IPlatformModel model)
        {
            var resultlist = new List<IBuildResult>();

            foreach (var driveChannel in this.axisGroups)
            {
                var simuAxisXml = CreateSimuAxis(driveChannel, model);

                // Files are always written new, so any existing content at that path is not
                // merged.
                var buildResult = this.ExternalFileProvider.SaveToNewExternalFile(simuAxisXml, this.FilePathProvider.GetAxisFilePath(driveChannel.ExternalAxisStartIndex));
                resultlist.Add(buildResult);
            }

            model.AddBuildResults(resultlist);
        }

        /// <summary>
        /// Actions before the prebuild step.
        /// </summary>
        /// <param name="model">The platform model.</param>
        public override void DoPreBuildActions(IPlatformModel model)
        {
        }

        /// <summary>
        /// Executes actions before the plausibility check.
        /// </summary>
        /// <returns>A <see cref="IPlausibilityCheckResult"/>.</returns>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            // No checks are made, so this result never reports a problem.
            var result = new PlausibilityCheck.PlausibilityCheckResult();

            return result;
        }

        /// <summary>
        /// Creates the simuaxis definition for the drive.
        /// </summary>
        /// <param name="driveChannel">Contains all kinematic nodes of a drive channel.</param>
        /// <param name="model">The platform model.</param>
        /// <returns>Complete simuaxis definition for axis.</returns>
        private static SimuAxis CreateSimuAxis(DriveChannel driveChannel, IPlatformModel model)
        {
            var simuAxisXml = new SimuAxis();

            // Create header
            CreateHeader(model, simuAxisXml);
            // Only the first node of the channel is used for machine and data, so the channel must
            // hold at least one node, or the indexer fails.
            simuAxisXml.Machine = new machineType { Name = driveChannel[0].KinematicNode.KinematicMachine.DisplayName };
            CreateAxisData(driveChannel, simuAxisXml);

            return simuAxisXml;
        }

        /// <summary>
        /// Creates the axisdata for the drive.
        /// </summary>
        /// <param name="driveChannel">Contains all kinematic nodes of a drive channel.</param>
        /// <param name="simuAxisXml">The SimuAxisFilemodel.</param>
        private static void CreateAxisData(DriveChannel driveChannel, SimuAxis simuAxisXml)
        {
            // The MADA provider and the joint come from the first node only. Other nodes in the
            // channel do not affect the file.
            var madaParameterProvider = driveChannel[0].MadaParameterProvider;
            simuAxisXml.AxisData = new AxisData();

            var joint = driveChannel[0].KinematicNode.Joint;

            // No drives for the 'ExternalAxisMechanics'.
            if (joint.Drives.Count > 0)
            {
                // Only the first drive's data is written, even when the joint has more drives.
                // These two values come from the drive's machine data, and the values that follow
                // come from the motor's.
                simuAxisXml.AxisData.AccelerationTimeUnderLoad = Convert.ToDouble(madaParameterProvider.GetMadaByName(joint.Drives[0].MachineData, "RampUpTimeUnderLoad").ParameterValue, CultureInfo.InvariantCulture);
                simuAxisXml.AxisData.MaximalPositionLag = Convert.ToDecimal(madaParameterProvider.GetMadaByName(joint.Drives[0].MachineData, "MonitoringPositionLag").ParameterValue, CultureInfo.InvariantCulture);

                // Create motor data properties
                simuAxisXml.AxisData.AccelerationTime = Convert.ToDouble(madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "RampUpTime").ParameterValue, CultureInfo.InvariantCulture);
                // "TorqueOfIntertia" must match the parameter name in the motor's machine data
                // exactly as written.
                simuAxisXml.AxisData.InertiaOfPowerTrain = Convert.ToDouble(madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "TorqueOfIntertia").ParameterValue, CultureInfo.InvariantCulture);
                simuAxisXml.AxisData.MaximalCurrent = Convert.ToDouble(madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "MaximalCurrent").ParameterValue, CultureInfo.InvariantCulture);
                simuAxisXml.AxisData.BrakeOpenTime = Convert.ToDouble(madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "BrakeDataOpenTime").ParameterValue, CultureInfo.InvariantCulture);
                // ServoOffTime is filled from the brake close time.
                simuAxisXml.AxisData.ServoOffTime = Convert.ToDouble(madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "BrakeDataCloseTime").ParameterValue, CultureInfo.InvariantCulture);
                simuAxisXml.AxisData.BrakeHoldingTorque = Convert.ToDouble(madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "BrakeDataHoldingTorque").ParameterValue, CultureInfo.InvariantCulture);

                // OperatingPoint
                var operatingPoint = madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "OperatingPoint");
                // Speed is read from the sub-parameters of "OperatingPoint". The variable is then
                // reused for "HoldingTorque".
                simuAxisXml.AxisData.NominalSpeed = Convert.ToDouble(madaParameterProvider.GetMadaByName(operatingPoint.SubParameters, "Speed").ParameterValue, CultureInfo.InvariantCulture);

                // HoldingTorque
                operatingPoint = madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "HoldingTorque");
                simuAxisXml.AxisData.MotorHoldingTorque = Convert.ToDouble(madaParameterProvider.GetMadaByName(operatingPoint.SubParameters, "Torque").ParameterValue, CultureInfo.InvariantCulture);

                var speedTorqueListItems = new List<SpeedTorque>();

                // SpeedTorqueList; 1 or multiple items
                var speedTorqueParameters = madaParameterProvider.GetMadaByName(joint.Drives[0].Motor.MachineData, "SpeedTorqueData");
                // Each sub-parameter of "SpeedTorqueData" becomes one point, kept in its stored
                // order. If there are no sub-parameters, the array is empty.
                foreach (var speedTorqueData in speedTorqueParameters.SubParameters)
                {
                    var speedTroque = new SpeedTorque
                    {
                        Speed = Convert.ToDouble(madaParameterProvider.GetMadaByName(speedTorqueData.SubParameters, "Speed").ParameterValue, CultureInfo.InvariantCulture),
                        Torque = Convert.ToDouble(madaParameterProvider.GetMadaByName(speedTorqueData.SubParameters, "Torque").ParameterValue, CultureInfo.InvariantCulture)
                    };

                    speedTorqueListItems.Add(speedTroque);
                }

                simuAxisXml.AxisData.SpeedTorqueData = new SpeedTorqueData { SpeedTorque = speedTorqueListItems.ToArray() };

                // Controller Data: PTP and CP
                CreateControlData(simuAxisXml);
            }
        }

        /// <summary>
        /// Creates the ControlData node.
        /// </summary>
        /// <param name="simuAxisXml">The SimuAxisFilemodel.</param>
        private static void CreateControlData(SimuAxis simuAxisXml)
        {
            // The PTP and CP parameter sets are fixed constants for every axis (GVel 60.0, IVel 0,
            // Lg 0.6). No MADA value affects them.
            simuAxisXml.AxisData.ControlData = new ControlData();

            var parameterSetListItems = new List<ParameterSet>();

            var item = new ParameterSet { GVel = 60.0, IVel = 0, Lg = 0.6, Name = "PTP" };
            parameterSetListItems.Add(item);
            item = new ParameterSet { GVel = 60.0, IVel = 0, Lg = 0.6, Name = "CP" };
            parameterSetListItems.Add(item);

            simuAxisXml.AxisData.ControlData.ParameterSet = parameterSetListItems.ToArray();
        }

        /// <summary>
        /// Sets all header information.
        /// </summary>
        /// <param name="model">The platform model.</param>
        /// <param name="simuAxis">The fileModel SimuAxis.</param>
        private static void CreateHeader(IPlatformModel model, SimuAxis simuAxis)
        {
            // The schema version of simuaxis files is "2", unlike "1" for the simuaxes list and
            // "4" for axis files.
            simuAxis.Version = new Version { Label = string.Empty, Info = new Info { Version = model.Profile.ControllerVersion }, Schema = new Schema { Version = "2" } };
        }
    }
}
