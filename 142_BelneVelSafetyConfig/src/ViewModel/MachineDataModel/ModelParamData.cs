/*
 * Builds a case-insensitive map from "MADA\..." keys to invariant-culture strings that describes a
 * controller's drives, axis couplings and robot transformation for the safety configuration. The
 * constructor gathers services, the bus topology and the drive list. LoadParameters then seeds
 * every key with a default through Add, and afterwards overwrites keys by indexer while it walks
 * the kinematic machines, robot first. Robot data comes from CreateRobotParameters. Each drive's
 * data comes from AddDriveParameters, which uses CalculateDriveValues and GetGuidForConnection.
 * Drive numbers in keys are 1-based positions in the shared allDrives list, and controllers
 * lacking a service or running firmware below 8.3 get an empty map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Attributes;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{
	/// <summary>
	/// Exposes the parameter map and the transformation flag through IModelParamData; all filling
	/// of the map happens inside the constructor.
	/// </summary>
	[ExcludeFromAutomaticTest]
    public class ModelParamData : IModelParamData
    {
        #region Fields

        /// <summary>
        /// Drives in the order GetAllDrives returns them; a drive's 1-based position here is the
        /// number used in every "Axis{n}" key and in the Trafo_ET_ETAx values.
        /// </summary>
        private readonly List<IDrive> allDrives;
        private readonly IBusDescriptionParser busDescriptionParser;
        private readonly IEtherCatTopology busTopology;
        /// <summary>
        /// Every number is formatted with the invariant culture, so decimal separators do not
        /// depend on the machine's locale.
        /// </summary>
        private readonly CultureInfo ci = CultureInfo.InvariantCulture;
        private readonly IDeviceController controller;
        /// <summary>
        /// Supplies SupportedDrivesCount, which bounds both the seeded drive keys and the drives
        /// that receive real values.
        /// </summary>
        private readonly IGeneralParameter generalParam = new GeneralParameter83();
        private readonly IEnvironmentContext environmentContext;
        private readonly IMadaServices madaServices;
        private readonly IMadaServicesFactory madaServicesFactory;

        #endregion

        #region Constructors

        public ModelParamData(IMadaServicesFactory madaServicesFactory,
            IDeviceController controller,
            IBusDescriptionParser busDescriptionParser)
        {
            // Created before the early-return check, so Parameters is never null, even when
            // nothing gets loaded.
            Parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            // A missing dependency, an empty firmware string or a firmware below 8.3 (for example
            // "8.2.1") leaves the map empty with TrafoEnabled true; a firmware string that Version
            // cannot parse throws here.
            if (controller == null || madaServicesFactory == null || busDescriptionParser == null  ||
                String.IsNullOrEmpty(controller.FirmwareVersion) || new Version(controller.FirmwareVersion) < new Version(8, 3))
            {
                TrafoEnabled = true;
                return;
            }
            this.madaServicesFactory = madaServicesFactory;
            this.controller = controller;
            this.busDescriptionParser = busDescriptionParser;
            // Order matters: busTopology needs madaServices and is handed ResolveDeviceFamily,
            // which reads busDescriptionParser, and LoadParameters relies on every field including
            // allDrives.
            environmentContext = madaServicesFactory.GetEnvironmentContext(controller);
            madaServices = madaServicesFactory.GetMadaServices(controller);
            busTopology = madaServices.GetControllerBusTopology(controller, ResolveDeviceFamily);
            // Materialized once so IndexOf returns stable positions for the whole load.
            allDrives = madaServices.GetAllDrives(controller).ToList();
            LoadParameters();
        }

        #endregion

        #region IModelParamData Members

        /// <summary>
        /// Keys compare case-insensitively, so "mada\axis1_axistype" and "MADA\Axis1_AxisType"
        /// address the same entry.
        /// </summary>
        public IDictionary<string, string> Parameters { get; }

        /// <summary>
        /// Stays false on the normal path unless CreateRobotParameters sets it, so it remains false
        /// when no robot kinematic is found.
        /// </summary>
        public bool TrafoEnabled { get; private set; }

        #endregion

        #region Private members

        /// <summary>
        /// Direction.Positive maps to "1"; every other value maps to "-1".
        /// </summary>
        private static string ConvertAxisDirectionToSafetyValue(IProperty<Direction> direction)
        {
            return direction.Value == Direction.Positive ? "1" : "-1";
        }

        private static string ConvertBoolToSafetyValue(bool value)
        {
            return value ? "1" : "0";
        }

        /// <summary>
        /// "66" marks a node that allows decoupling and "77" one that does not; the drive defaults
        /// use "77".
        /// </summary>
        private static string ConvertCouplingParameterToSafetyValue(bool decouplingPossible)
        {
            return decouplingPossible ? "66" : "77";
        }

        /// <summary>
        /// Encodes the slave roles as 1, 3, 5 and 8; any unlisted value throws
        /// ArgumentOutOfRangeException, which aborts the whole load inside the constructor.
        /// </summary>
        private static string ConvertSlaveTypeToSafetyValue(IProperty<SlaveType> slaveType)
        {
            switch (slaveType.Value)
            {
                case SlaveType.Standalone:
                    return "1";
                case SlaveType.Master:
                    return "3";
                case SlaveType.Slave:
                    return "5";
                case SlaveType.AnalogOnly:
                    return "8";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Writes numerator and denominator for every axis-coupling connection on the node, keyed
        /// by the controller axis index of source and sink. An index outside 1..6 adds a key that
        /// the 6x6 defaults do not have.
        /// </summary>
        private void AddAxisCouplingFactorParameters(INamedDomainObject node)
        {
            var axisCouplingConnections = node.GetConnections<IAxisCouplingConnection>();
            foreach (IAxisCouplingConnection connection in axisCouplingConnections)
            {
                // Both ends are cast to IKinematicNode, so a connection to any other object type
                // throws InvalidCastException.
                int sourceAxis = madaServices.GetAxisIndex(controller, (IKinematicNode)connection.Source);
                int sinkAxis = madaServices.GetAxisIndex(controller, (IKinematicNode)connection.Sink);

                Parameters[
                        string.Format("MADA\\CoupComp{0}_to{1}_denom", sourceAxis, sinkAxis)] =
                    connection.Denominator.ToString(ci);
                Parameters[
                        string.Format("MADA\\CoupComp{0}_to{1}_nom", sourceAxis, sinkAxis)] =
                    connection.Numerator.ToString(ci);
            }
        }

        /// <summary>
        /// Overwrites the default direction that was seeded for this axis index with the node's own
        /// axis direction.
        /// </summary>
        private void AddAxisTrafoParameters(IKinematicNode node, int axisIndex)
        {
            var kinematicNodeParameters =
                madaServicesFactory
                    .GetParameters<IKinematicNodeParametersKrc>(node, environmentContext);
            Parameters[string.Format("MADA\\Trafo_AxisDir{0}", axisIndex)] =
                ConvertAxisDirectionToSafetyValue(kinematicNodeParameters.AxisDirection);
        }

        /// <summary>
        /// Overwrites all 21 keys that CreateDefaultDriveParameters seeded for this drive number.
        /// The values combine node, drive and motor parameters, the optional external resolver, and
        /// the bus identities of the servo and position-sensor devices.
        /// </summary>
        private void AddDriveParameters(IDrive drive, int driveIndex, IKinematicNode node,
            int interpolatorOffset)
        {
            var nodeParameters = madaServicesFactory
                .GetParameters<IKinematicNodeParametersKrc>(node, environmentContext);
            var driveParameters =
                madaServicesFactory.GetParameters<IDriveParametersKrc>(drive, environmentContext);
            var motorParameters =
                madaServicesFactory.GetParameters<IMotorParameters>(drive.Motor, environmentContext);
            var externalResolver = GetExternalResolver(drive);

            Parameters[string.Format("MADA\\Axis{0}_AxisType", driveIndex)] =
                ((int)nodeParameters.AxisType.Value).ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Coupling", driveIndex)] =
                ConvertCouplingParameterToSafetyValue(node.DecouplingPossible);

            // A drive in any simulation mode gets its controller axis index shifted by
            // interpolatorOffset, and a drive without simulation gets 0; for example, with a
            // five-axis robot the offset is 1, so axis index 6 becomes 7.
            int axisIndex = driveParameters.MotionDriverSimulation.Value != DriveSimulationMode.None ? 
            		madaServices.GetAxisIndex(controller, node) + interpolatorOffset : 0;

            Parameters[string.Format("MADA\\Axis{0}_Interpolator_AxisNumber", driveIndex)] = axisIndex.ToString(ci);

            var modelParamDrive = CalculateDriveValues(nodeParameters, driveParameters, motorParameters,
                                        externalResolver);

            Parameters[string.Format("MADA\\Axis{0}_RatMotAxN", driveIndex)] = modelParamDrive.RatMotAxN.ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_RatMotAxD", driveIndex)] = modelParamDrive.RatMotAxD.ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_RatMotEncN", driveIndex)] = modelParamDrive.RatMotEncN.ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_RatMotEncD", driveIndex)] = modelParamDrive.RatMotEncD.ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_VelAxisMa", driveIndex)] = modelParamDrive.VelAxisMa.ToString(ci);

            Guid servoDeviceGuid;
            int servoChannelIndex;
            GetServoChannelData(drive, out servoDeviceGuid, out servoChannelIndex);
            // The 16 bytes from Guid.ToByteArray are cut into four 4-byte chunks, each read as
            // UInt32 in BitConverter's native byte order; Guid.Empty yields four "0" values, the
            // same as the defaults.
            byte[] servoBytes = servoDeviceGuid.ToByteArray();
            Parameters[string.Format("MADA\\Axis{0}_Drive_Channel", driveIndex)] =
                servoChannelIndex.ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Drive_Guid0", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 0).ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Drive_Guid1", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 4).ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Drive_Guid2", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 8).ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Drive_Guid3", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 12).ToString(ci);
            Guid sensorDeviceGuid;
            int sensorChannelIndex;
            // The position sensor's GUID is split the same way, reusing the servoBytes buffer.
            GetPositionSensorChannelData(drive, out sensorDeviceGuid, out sensorChannelIndex);
            servoBytes = sensorDeviceGuid.ToByteArray();
            Parameters[string.Format("MADA\\Axis{0}_Sensor_Channel", driveIndex)] =
                sensorChannelIndex.ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Sensor_Guid0", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 0).ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Sensor_Guid1", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 4).ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Sensor_Guid2", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 8).ToString(ci);
            Parameters[string.Format("MADA\\Axis{0}_Sensor_Guid3", driveIndex)] =
                BitConverter.ToUInt32(servoBytes, 12).ToString(ci);

            // The external-sensor flag is fixed at "0" and the interpolator group at "1", where
            // the default is "0".
            Parameters[string.Format("MADA\\Axis{0}_ExternalSensor", driveIndex)] = "0";
            Parameters[string.Format("MADA\\Axis{0}_MasterSlaveType", driveIndex)] =
                ConvertSlaveTypeToSafetyValue(driveParameters.SlaveType);
            Parameters[string.Format("MADA\\Axis{0}_Interpolator_GroupNumber", driveIndex)] = "1";
        }

        /// <summary>
        /// Returns the nominal velocity plus the motor-to-axis and motor-to-encoder ratios, each
        /// with a non-negative denominator; an external resolver replaces the motor's own ratios.
        /// </summary>
        private ModelParamDrive CalculateDriveValues(IKinematicNodeParametersKrc nodeParameters,
            IDriveParametersKrc driveParameters, IMotorParameters motorParameters,
            IControllerComponent externalResolver)
        {
            var motorAxisGearRatio = nodeParameters.MotorAxisGearRatio.Value;
            var encoderRatio = new Fra
            {
                N = motorParameters.RatioMotorEncoderNumerator.Value,
                D = motorParameters.RatioMotorEncoderDenominator.Value
            };
            // With an external resolver, the node's gear ratio is discarded. The sensor's
            // GearRatio string is used when it exists and Fra.TryParse accepts it; otherwise the
            // ratio is 1/1. The encoder ratio becomes the pole-pair number over 1, or 1/1 when
            // there is none.
            if (externalResolver != null)
            {
                var sensorParameters =
                    madaServicesFactory.GetParameters<ISensorParameters>(externalResolver,
                        environmentContext);
                motorAxisGearRatio = new Fra { N = 1, D = 1 };
                Fra extEncReadout;
                if (sensorParameters.GearRatio.Exists &&
                     Fra.TryParse(sensorParameters.GearRatio.Value, out extEncReadout))
                {
                    motorAxisGearRatio = extEncReadout;
                }
                encoderRatio = sensorParameters.PosEncPolePairNumber.Exists
                                      ? new Fra { N = sensorParameters.PosEncPolePairNumber.Value, D = 1 }
                                      : new Fra { N = 1, D = 1 };
            }
            // The denominator's sign moves into the numerator, and a reversed drive flips it once
            // more: 219/-1 without reversion gives -219/1, and with reversion 219/1. A zero
            // denominator yields 0 for both numerator and denominator.
            int axisNum = motorAxisGearRatio.N * Math.Sign(motorAxisGearRatio.D) *
                          (driveParameters.Reversion.Value ? -1 : 1);
            int axisDenom = Math.Abs(motorAxisGearRatio.D);
            int encNum = encoderRatio.N * Math.Sign(encoderRatio.D);
            int encDenom = Math.Abs(encoderRatio.D);
            return new ModelParamDrive(nodeParameters.NominalVelocity.Value, axisNum, axisDenom,
                encNum, encDenom);
        }

        /// <summary>
        /// Seeds all 36 ordered axis pairs 1..6, including each axis with itself, as factor 0/1,
        /// which gives 72 keys; Add requires that none of these keys exist yet.
        /// </summary>
        private void CreateDefaultCouplingFactorParameters()
        {
            for (int i = 1; i <= 6; i++)
            {
                for (int j = 1; j <= 6; j++)
                {
                    Parameters.Add(
                        string.Format("MADA\\CoupComp{0}_to{1}_denom", i, j),
                        "1");
                    Parameters.Add(string.Format("MADA\\CoupComp{0}_to{1}_nom", i, j), "0");
                }
            }
        }

        /// <summary>
        /// Seeds the same 21 keys for every drive number from 1 to SupportedDrivesCount, so numbers
        /// without a matching drive still carry values.
        /// </summary>
        private void CreateDefaultDriveParameters()
        {
            for (int i = 1; i <= generalParam.SupportedDrivesCount; i++)
            {
                Parameters.Add(string.Format("MADA\\Axis{0}_AxisType", i), "3");
                Parameters.Add(string.Format("MADA\\Axis{0}_Coupling", i), "77");
                Parameters.Add(string.Format("MADA\\Axis{0}_Drive_Channel", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Drive_Guid0", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Drive_Guid1", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Drive_Guid2", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Drive_Guid3", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_ExternalSensor", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Interpolator_AxisNumber", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Interpolator_GroupNumber", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_MasterSlaveType", i), "1");
                Parameters.Add(string.Format("MADA\\Axis{0}_RatMotAxD", i), "1");
                Parameters.Add(string.Format("MADA\\Axis{0}_RatMotAxN", i), "-219");
                Parameters.Add(string.Format("MADA\\Axis{0}_RatMotEncD", i), "4");
                Parameters.Add(string.Format("MADA\\Axis{0}_RatMotEncN", i), "1");
                Parameters.Add(string.Format("MADA\\Axis{0}_Sensor_Channel", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Sensor_Guid0", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Sensor_Guid1", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Sensor_Guid2", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_Sensor_Guid3", i), "0");
                Parameters.Add(string.Format("MADA\\Axis{0}_VelAxisMa", i), "1000");
            }
        }

        /// <summary>
        /// Sets the transformation defaults: both flags off, four frames from a new Frame, and
        /// Trafo_AxisDir1..12 with axes 1, 4, 5 and 6 at "-1" and the rest at "1". The Trafo_ET_*
        /// keys are not seeded and appear only once a robot is processed.
        /// </summary>
        private void CreateDefaultTrafoParameters()
        {
            Parameters.Add("MADA\\Trafo_DefA4Fix", "0");
            Parameters.Add("MADA\\Trafo_DefA5Link", "0");
            SetFrameParameters("MADA\\Trafo_RobRoot_", new Frame());
            SetFrameParameters("MADA\\Trafo_ERsysRoot_", new Frame());
            SetFrameParameters("MADA\\Trafo_TIroRo_", new Frame());
            SetFrameParameters("MADA\\Trafo_TFlWp_", new Frame());
            for (int i = 1; i <= 12; i++)
            {
                var value = "1";
                switch (i)
                {
                    case 1:
                    case 4:
                    case 5:
                    case 6:
                        value = "-1";
                        break;
                }
                Parameters.Add(string.Format("MADA\\Trafo_AxisDir{0}", i), value);
            }
        }

        /// <summary>
        /// Sets TrafoEnabled from IsLandaliaRobot. The A4-fix flag is set for both KrArcA types,
        /// but the A5-link flag only for KrArcA2. Writes the Tflwp, Tiroro, RobRoot and ERsysRoot
        /// frames, then describes the first kinematic found between the world and the robot.
        /// </summary>
        private void CreateRobotParameters(INamedDomainObject robot, IKinematicMachineServices robotService)
        {
            var robotParameters = madaServicesFactory
                .GetParameters<IKinematicMachineParametersKrc>(robot, environmentContext);
            TrafoEnabled = robotService.IsLandaliaRobot();
            bool isKrArc = robotService.IsRobotType(RobotType.KrArcA);
            bool isKrArc2 = robotService.IsRobotType(RobotType.KrArcA2);
            Parameters["MADA\\Trafo_DefA4Fix"] = ConvertBoolToSafetyValue(isKrArc || isKrArc2);
            Parameters["MADA\\Trafo_DefA5Link"] = ConvertBoolToSafetyValue(isKrArc2);
            SetFrameParameters("MADA\\Trafo_TFlWp_",
                robotParameters.Tflwp.Value);
            SetFrameParameters("MADA\\Trafo_TIroRo_",
                robotParameters.Tiroro.Value);
            // Drive numbers and frames of that kinematic are reset to "0" and Frame.Zero first, so
            // unused slots keep these values when it has fewer than three axes or does not exist.
            Parameters["MADA\\Trafo_ET_ETAx1"] = "0";
            Parameters["MADA\\Trafo_ET_ETAx2"] = "0";
            Parameters["MADA\\Trafo_ET_ETAx3"] = "0";
            SetFrameParameters("MADA\\Trafo_RobRoot_", robotService.GetRobRootFrame());
            SetFrameParameters("MADA\\Trafo_ERsysRoot_", robotService.GetErSysFrame());
            SetFrameParameters("MADA\\Trafo_ET_ET_A1KR_", Frame.Zero);
            SetFrameParameters("MADA\\Trafo_ET_ET_A2A1_", Frame.Zero);
            SetFrameParameters("MADA\\Trafo_ET_ET_A3A2_", Frame.Zero);
            SetFrameParameters("MADA\\Trafo_ET_ET_FLA3_", Frame.Zero);
            IKinematicMachine kinematic =
                robotService.GetKinematicRelationsResolver().GetFirstKinematicBetweenWorldAnd();
            if (kinematic != null)
            {
                var kinematicService = madaServices.GetKinematicMachineServices(kinematic);
                IKinematicNodeService lastAxisService = null;
                int axisIndex = 0;
                // Axes 1 to 3 each store their master drive's 1-based position in allDrives (0 if
                // IndexOf finds none) and their transformation in the A1KR, A2A1 or A3A2 frame. A
                // fourth axis throws after the first three have already been written.
                foreach (var axis in kinematicService.GetAxisSequence())
                {
                    axisIndex++;
                    if (axisIndex > 3)
                    {
                        throw new NotSupportedException(
                            "Robroot kinematics with more than 3 drives are not supported");
                    }
                    Parameters["MADA\\Trafo_ET_ETAx" + axisIndex] = (allDrives.IndexOf(axis.MasterDrive) + 1)
                        .ToString(CultureInfo.InvariantCulture);
                    lastAxisService = madaServices.GetKinematicNodeService(axis);
                    switch (axisIndex)
                    {
                        case 1:
                            SetFrameParameters("MADA\\Trafo_ET_ET_A1KR_",
                                lastAxisService.GetTransformation());
                            break;
                        case 2:
                            SetFrameParameters("MADA\\Trafo_ET_ET_A2A1_",
                                lastAxisService.GetTransformation());
                            break;
                        case 3:
                            SetFrameParameters("MADA\\Trafo_ET_ET_A3A2_",
                                lastAxisService.GetTransformation());
                            break;
                    }
                }
                // The flange frame is taken from the last axis only; it stays Frame.Zero when
                // there is no axis or the call returns no value.
                var flangeFrame = lastAxisService?.GetFlangeFrame();
                if (flangeFrame.HasValue)
                {
                    SetFrameParameters("MADA\\Trafo_ET_ET_FLA3_", flangeFrame.Value);
                }
            }
        }

        /// <summary>
        /// Returns the source of the drive's position-sensor connection only when it is a component
        /// whose ComponentType is "ExternalResolver". No connection, a source that is not a
        /// component, or any other type yields null.
        /// </summary>
        private IControllerComponent GetExternalResolver(IDrive drive)
        {
            IInterfaceConnection positionSensorConnection;
            madaServices.GetPositionSensor(drive, out positionSensorConnection);
            var positionSensor =
                positionSensorConnection?.Source as IControllerComponent;
            return positionSensor != null && positionSensor.ComponentType != "ExternalResolver" ? null : positionSensor;
        }

        /// <summary>
        /// Fills the channel index and the safety device GUID for one end of a connection, leaving
        /// 0 and Guid.Empty when component is null.
        /// </summary>
        private void GetGuidForConnection(IControllerComponent component, IInterfaceConnection connection, out Guid servoDeviceGuid, out int servoChannelIndex)
        {
            servoDeviceGuid = Guid.Empty;
            servoChannelIndex = 0;
            if (component == null)
            {
                return;
            }
            // Takes the channel from whichever side the component sits on: the source channel if
            // it is the source, otherwise the sink channel.
            servoChannelIndex = connection.Source == component
                                        ? connection.SourceChannelIndex
                                        : connection.SinkChannelIndex;
            // Uses the first field bus description that has at least one IFieldBusNode customer;
            // without one the GUID stays empty, but the channel index found above is kept.
            var fieldBusDescription =
                component.FieldBusDescriptions?.FirstOrDefault(
                    b => b.GetCustomers(typeof(IFieldBusNode)).Count > 0);
            if (fieldBusDescription == null)
            {
                return;
            }
            var topologyNode =  busTopology.GetTopologyNode(fieldBusDescription);

            // The GUID is looked up by vendor id, product code and the node's family occurrence
            // within the bus topology.
            servoDeviceGuid = busDescriptionParser.GetSafetyDeviceGuid(topologyNode.VendorId, topologyNode.ProductCode, (uint)topologyNode.FamilyOccurrence);
        }

        /// <summary>
        /// Resolves the drive's position sensor and its connection, then lets GetGuidForConnection
        /// derive channel and GUID.
        /// </summary>
        private void GetPositionSensorChannelData(IDrive drive, out Guid sensorDeviceGuid, out int sensorChannelIndex)
        {
            IInterfaceConnection positionSensorInterfaceConnection;
            IControllerComponent positionSensorDevice = madaServices.GetPositionSensor(drive, out positionSensorInterfaceConnection);
            GetGuidForConnection(positionSensorDevice, positionSensorInterfaceConnection,
                out sensorDeviceGuid, out sensorChannelIndex);
        }

        /// <summary>
        /// Does the same as the sensor lookup, but for the device returned by GetServo.
        /// </summary>
        private void GetServoChannelData(IDrive drive, out Guid servoDeviceGuid, out int servoChannelIndex)
        {
            IInterfaceConnection positionSensorInterfaceConnection;
            IControllerComponent positionSensorDevice = madaServices.GetServo(drive, out positionSensorInterfaceConnection);
            GetGuidForConnection(positionSensorDevice, positionSensorInterfaceConnection,
                out servoDeviceGuid, out servoChannelIndex);
        }

        /// <summary>
        /// Defaults must come first, because Add throws on an existing key; every later step
        /// overwrites keys by indexer instead.
        /// </summary>
        private void LoadParameters()
        {
            CreateDefaultTrafoParameters();
            CreateDefaultDriveParameters();
            CreateDefaultCouplingFactorParameters();


            // Counts robot kinematics so that a second one throws, and remembers the robot's node
            // count for the offset of later kinematics.
            var robotKms = 0;
            var robotNodeCount = 0;
            foreach (var kms in madaServices.GetKinematicMachineSequence(controller))
            {
                var kinematicService = madaServices.GetKinematicMachineServices(kms);
                var isRobot = kinematicService.IsRobot();
                var offset = 0;
                if (isRobot)
                {
                    robotKms++;
                    if (robotKms > 1)
                    {
                        throw new SafetyConfigException("Multiple robots not supported!");
                    }
                    CreateRobotParameters(kms, kinematicService);
                    robotNodeCount = kms.KinematicNodes.Count;
                }
                else
                {
                    // A non-robot kinematic that comes before the robot, or after a robot with no
                    // nodes, throws. Its offset is 6 minus the robot's node count: 0 for a
                    // six-axis robot and 2 for a four-axis one.
                    if (robotNodeCount == 0)
                    {
                        throw new SafetyConfigException(
                            "Robot have to be processed before any other kinematic and need at least one axis!");
                    }
                    offset = 6 - robotNodeCount;
                }
                foreach (IKinematicNode node in kms.KinematicNodes)
                {
                    foreach (var drive in node.GetDrives())
                    {
                        // Drives numbered above SupportedDrivesCount are skipped, since no keys
                        // were seeded for them.
                        var driveIndex = allDrives.IndexOf(drive) + 1;
                        if (driveIndex <= generalParam.SupportedDrivesCount)
                        {
                            AddDriveParameters(drive, driveIndex, node, offset);
                        }
                    }

                    var nodeIndex = madaServices.GetAxisIndex(controller, node);
                    // Coupling factors are written only for robot nodes with axis index up to 6,
                    // matching the 6x6 defaults; axis directions are written for any node up to
                    // MadaSupportedTrafoAxesCount.
                    if (isRobot && nodeIndex <= 6)
                    {
                        AddAxisCouplingFactorParameters(node);
                    }
                    if (nodeIndex <= SafetyConfigConstants.MadaSupportedTrafoAxesCount)
                    {
                        AddAxisTrafoParameters(node, nodeIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Topology callback that names a device family by its safety device GUID, queried with
        /// occurrence 0. When that GUID is empty, it falls back to "vendor-&gt;product" in decimal,
        /// so vendor 2 and product 5 give "2-&gt;5".
        /// </summary>
        private string ResolveDeviceFamily(int vendorid, int productcode)
        {
            var family = busDescriptionParser.GetSafetyDeviceGuid((uint)vendorid, (uint)productcode, 0);
            return family != Guid.Empty ? family.ToString() : (vendorid + "->" + productcode);
        }

        /// <summary>
        /// Writes six keys, the prefix plus A, B, C, X, Y and Z, creating or replacing them, so it
        /// also covers keys that were never seeded.
        /// </summary>
        private void SetFrameParameters(string madaIdPrefix, Frame frame)
        {
            Parameters[madaIdPrefix + "A"] = frame.A.ToString(ci);
            Parameters[madaIdPrefix + "B"] = frame.B.ToString(ci);
            Parameters[madaIdPrefix + "C"] = frame.C.ToString(ci);
            Parameters[madaIdPrefix + "X"] = frame.X.ToString(ci);
            Parameters[madaIdPrefix + "Y"] = frame.Y.ToString(ci);
            Parameters[madaIdPrefix + "Z"] = frame.Z.ToString(ci);
        }

        #endregion
    }
}
