/*
 * Builds the NextGenDriveTech.xml description of a controller's drives and adds it to the file
 * model. GenerateMadaFile creates the file object and calls CreateDriveEntries, which walks the
 * drive-to-ID map. That step writes one axis element per distinct drive ID and collects the
 * distinct supply components the drives hang on. The supply list then feeds GenerateSupplyConfig,
 * while the sensor, fast-measuring and common sections are filled on their own, with axis, sensor
 * and supply sub-files coming from other generators obtained through the factory. Coupling-group
 * numbering lives in a field created on first use and kept for the instance's lifetime, and a
 * second field holds the components found under one supply while its capacity is summed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Configuration;
using BelneVel.MadaConfiguration.Connections.AutoConfiguration;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.ViewModel;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Relies on base-class state such as DeviceController, VersionToGenerateFor, MadaFileModel and
    /// the factories; the two fields below belong to the instance and are not reset between
    /// GenerateMadaFile calls.
    /// </summary>
    public class NextGenDriveTechFileGenerator : MadaFileGenerator
    {
        #region fields

        /// <summary>
        /// Maps a node's CouplingGroupId to its 1-based group number; stays null until
        /// IsCouplingGroupNode first meets a node that can be decoupled.
        /// </summary>
        private Dictionary<string, int> couplingGroups;
        /// <summary>
        /// Working set for GenerateSupplyConfig: reassigned for each supply to its direct
        /// SupplyLink sinks, then widened by CollectSupplyChildrens with every deeper sink.
        /// </summary>
        private IEnumerable<IControllerComponent> intermediateCircuitComponents;

        #endregion

        internal NextGenDriveTechFileGenerator(
            [NotNull] IMadaFileGeneratorFactory madaFileGeneratorFactory,
            [NotNull] IMadaFileModel model,
            [NotNull] IParametersFactory parametersFactory,
            [NotNull] IEnvironmentContext context) : base(madaFileGeneratorFactory, model, parametersFactory, context)
        {
        }

        /// <summary>
        /// Composes the content of the new file by using the MadaNodeVisitor
        /// </summary>
        public virtual IList<IControllerComponent> GenerateMadaFile(IDictionary<IDrive, int> driveDict)
        {
            if (DeviceController == null)
            {
                // Of KRC4 DeviceController can be null.
                return null;
            }

            // GetVersion(null) yields the default version element; only its schema version is
            // adjusted below.
            var versionElement = GetVersion(null); //Just Defaults

            if (VersionToGenerateFor > new Version(8, 3, 0, 19) || VersionToGenerateFor == new Version(8, 3, 0, 0))
            {
                versionElement.Schema.Version = "3";
            }

            Logger.Info(
                "Starting generation of 'NextGenDriveTech.xml' for '{0}'",
                DeviceController.DisplayName);
            // Paired with the Unindent before the return, so log lines from the sub-generators
            // appear nested under this generation.
            Logger.Indent();

            var nextGenDriveTechFile = new NextGenDriveTechFile(
                versionElement,
                "Config:\\User\\Common\\Mada\\NextGenDriveTech.xml");

            nextGenDriveTechFile.Manifest = new ExternalFileManifest()
            {
                ElementType = "Config",
                ActionParameter = "Config:\\User\\Common\\Mada\\NextGenDriveTech.xml",
                AdditionType = ExternalFileAdditionType.Copy
            };

            nextGenDriveTechFile.KrcVersion = VersionToGenerateFor;

            // Must run before GenerateSupplyConfig: it produces the ordered list of distinct
            // supplies whose 1-based positions were written into the axes as SupplyChannel, and
            // the supply section is then written by walking that same list in order.
            var supplyList = CreateDriveEntries(driveDict, nextGenDriveTechFile);

            GenerateSensorConfig(nextGenDriveTechFile);
            GenerateSupplyConfig(nextGenDriveTechFile, supplyList);
            GenerateFastMeasuring(nextGenDriveTechFile);
            GenerateCommonConfig(nextGenDriveTechFile);

            // The file is registered only after every section has been filled; the same supply
            // list is then returned to the caller.
            MadaFileModel.AddFile(nextGenDriveTechFile);

            Logger.Unindent();
            return supplyList;
        }

        /// <summary>
        /// Depth-first walk: for each component, its SupplyLink sinks are merged into
        /// intermediateCircuitComponents and then walked in turn, so for a chain supply → A → B the
        /// caller adds A and this method adds B and anything below it.
        /// </summary>
        private void CollectSupplyChildrens(
            IEnumerable<IControllerComponent> childs)
        {
            foreach (var c in childs)
            {
                var childs2 = c.GetConnectionSinks<
                        IControllerComponent,
                        IInterfaceConnection>("SupplyLink")
                    .ToArray();
                // A child without sinks ends only this branch; later siblings are still walked.
                if (!childs2.Any())
                {
                    continue;
                }

                // Union is a deferred LINQ query, so each step wraps the previous sequence; the
                // combined set is evaluated only when GenerateSupplyConfig enumerates it, and a
                // component reached along two paths appears once.
                intermediateCircuitComponents = intermediateCircuitComponents.Union(childs2);
                CollectSupplyChildrens(childs2);
            }
        }

        /// <summary>
        /// Writes one NextGenAxisElement per distinct drive ID and returns the distinct supplies in
        /// first-seen order. For each ID it resolves the supply channel, ramp-stop group,
        /// identifier and trafo name, then asks AxisFileFileGenerator for the axis sub-file; the
        /// axis is added to the file only when that sub-file exists.
        /// </summary>
        private IList<IControllerComponent> CreateDriveEntries(
            IDictionary<IDrive, int> driveDict,
            NextGenDriveTechFile nextGenDriveTechFile)
        {
            // Records IDs already written; later drives that share an ID are not skipped from the
            // output, because they are passed together with the first one through the drives list
            // built further down.
            var driveIds = new List<int>();
            var supplyList = new List<IControllerComponent>();

            foreach (var driveIdPair in driveDict)
            {
                var driveId = driveIdPair.Value;

                if (driveIds.Contains(driveId))
                {
                    //Skip axis with an already covered drive id (e.g. VirtualTransmissions)
                    continue;
                }

                driveIds.Add(driveId);

                var drive = driveIdPair.Key;
                var axis = new NextGenAxisElement()
                {
                    ID = driveId
                };

                // The supply lookup tries the drive first and falls back to its kinematic node.
                var controllerComponent = MadaServices.GetSupply(drive);
                if (controllerComponent == null)
                {
                    // 'defaulting' to the node could be either a real node or a transmission
                    controllerComponent = MadaServices.GetSupply(
                        drive.GetNode());
                }

                if (controllerComponent != null)
                {
                    if (!supplyList.Contains(controllerComponent))
                    {
                        supplyList.Add(controllerComponent);
                    }
                    // SupplyChannel is the 1-based position in supplyList: drives on supplies S1,
                    // S2, S1 get channels 1, 2, 1, and S1 is listed only once.
                    axis.SupplyChannel = supplyList.IndexOf(controllerComponent) + 1;
                }

                else if (ParametersFactory.GetParameters<IDriveParameters>(drive, EnvironmentContext)
                    .MotionDriverSimulation.Value != DriveSimulationMode.Virtual)
                {
                    // Simulation => no supply (no power supply)
                    axis.SupplyChannel = 1;
                }
                else // no supply
                {
                    // Reached only when no supply was found and the drive's MotionDriverSimulation
                    // is Virtual; any other mode falls back to channel 1.
                    throw new MadaConfigException("No supply component found for drive '" + drive.DisplayName + "'.");
                }

                var kinematicNode = drive.GetNode();
                var kinematicMachine = kinematicNode.KinematicMachine;

                using (Logger.CreateBracket("NextGenDriveTechFileGenerator.WriteRampStopGroup"))
                {
                    WriteRampStopGroup(kinematicNode, axis);
                }

                // Computed before the trafo name because a multi-drive ID reuses it as trafo name;
                // the call also hands out coupling-group numbers as a side effect.
                var driveIdentifier = GetDriveIdentifier(driveId, kinematicNode);

                var kinematicMachineParameters = ParametersFactory
                    .GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, EnvironmentContext);

                var axisFileFileGenerator = MadaFileGeneratorFactory.GetMadaFileGenerator<AxisFileFileGenerator>();

                if (axisFileFileGenerator != null)
                {
                    Logger.Info("Calling AxisFileFileGenerator for Node:'{0}', Drive: '{1}' , DriveId: '{2}'/ ",
                        kinematicNode.DisplayName,
                        drive.DisplayName,
                        driveId);
                    // All drives mapped to this ID go to the axis generator together, e.g. an axis
                    // and a virtual transmission both mapped to ID 3; more than one drive makes
                    // the identifier the trafo name.
                    var drives = driveDict.Where(d => d.Value == driveId).Select(x => x.Key).ToList();

                    string trafoName;

                    if (drives.Count <= 1)
                    {
                        if (!string.IsNullOrEmpty(kinematicMachineParameters.TrafoName.Value))
                        {
                            // Takes the highest priority
                            trafoName = kinematicMachineParameters.TrafoName.Value;
                        }
                        else
                        {
                            // The display name is cut to its first 20 characters: a 25-character
                            // name keeps characters 0 to 19, and a name of 20 or fewer is used
                            // unchanged.
                            if (kinematicMachine.DisplayName.Length > 20)
                            {
                                // KRL restriction: MERGE_ whithspaces are specified by std 20 char length
                                trafoName = kinematicMachine.DisplayName.Substring(0, 20);
                            }
                            else
                            {
                                trafoName = kinematicMachine.DisplayName;
                            }
                        }
                    }
                    else
                    {
                        // Coupling group => more individual name
                        trafoName = driveIdentifier;
                    }

                    var axisFile = axisFileFileGenerator.GenerateMadaFile(drives, driveIdentifier, trafoName);
                    if (axisFile != null)
                    {
                        axis.ConfigFile = axisFile;
                        // When no axis sub-file is returned the axis is dropped, though its supply
                        // stays in supplyList and keeps its channel number.
                        nextGenDriveTechFile.AxisConfig.Axis.Add(axis);
                    }
                }
                else
                {
                    // No axis element is written for this ID, while the supply found above remains
                    // in the returned list.
                    Logger.Error(
                        "The MadaFileGeneratorFactory did not return a object for the type AxisFileFileGenerator");
                }
            }
            return supplyList;
        }

        /// <summary>
        /// Sets RampStopGroup on the axis only for controllers with firmware 8.5.0 or higher, and
        /// only when the node service reports a value other than 1; otherwise the attribute stays
        /// unset.
        /// </summary>
        private void WriteRampStopGroup(
             IKinematicNode kinematicNode,
             NextGenAxisElement axis)
        {
            if (!ElementVersionCheck.HasMinimalRequiredFirmwareVersion(
                DeviceController,
                new Version(8, 5, 0)))
            {
                // We don't want to show a warning here because we use defaults for
                // script versions below 8.5.0 anyway
                Logger.Info("DeviceController is out of date. Skipping RampStopGroup write process.");
                return;
            }

            var nodeService = MadaServices.GetKinematicNodeService(kinematicNode);
            var rampStopGroup = nodeService.GetRampStopGroup();

            Logger.Debug(
                "Value for RampStopGroup is {0}",
                rampStopGroup);

            // Dont write default value
            if (rampStopGroup == 1)
            {
                Logger.Info("Value equals default value. Skipping RampStopGroup write process.");
                return;
            }

            axis.RampStopGroup = rampStopGroup;
        }

        private void GenerateCommonConfig(NextGenDriveTechFile nextGenDriveTechFile)
        {
            if (VersionToGenerateFor < new Version(8, 3, 0, 0))
            {
                nextGenDriveTechFile.CommonConfig = null;
                return;
            }

            // Always generate on devices which have the required firmware version
            nextGenDriveTechFile.CommonConfig.SdoPollIntervall = 2d;

            if (VersionToGenerateFor >= new Version(8, 7, 0, 0))
            {
                nextGenDriveTechFile.CommonConfig.StopOnPhaseLoss = true;
                nextGenDriveTechFile.CommonConfig.TickTockActivated = true;
            }
        }

        /// <summary>
        /// Adds one fast-measuring channel per channel variable of every FastMeasuring channel on
        /// every matching device, numbered from 1 across all of them: channels with 3 and 2
        /// variables give IDs 1 to 5, named "FastMeasureChannel 1" to "FastMeasureChannel 5".
        /// </summary>
        private void GenerateFastMeasuring(NextGenDriveTechFile nextGenDriveTechFile)
        {
            if (!MadaServices.IsFastMeasuringEnabled(DeviceController))
            {
                return;
            }

            Logger.Indent();
            Logger.Info("=> generating FastMeasuring data");

            // The counter is both the next channel ID and the sign that something was written: it
            // stays 1 when nothing was added.
            var fastMeasuringChannelCount = 1;
            var fastMeasuringDevices = MadaServices.FindDevicesByInterface(DeviceController, "FastMeasuring");
            foreach (var masterDevice in fastMeasuringDevices)
            {
                var channels = masterDevice
                    .DeviceInfo
                    .Channels
                    .Where(c => c.Type.Interfaces.Any(i => i.InterfaceId == "FastMeasuring"));

                foreach (var channel in channels)
                {
                    Logger.Info("Found device with {0} ChannelVariables", channel.ChannelVariables.Count);

                    for (var index = 0; index < channel.ChannelVariables.Count; index++)
                    {
                        nextGenDriveTechFile.FastMeasuring.Channel.Add(new Parsing.Channel(
                            fastMeasuringChannelCount,
                            $"FastMeasureChannel {fastMeasuringChannelCount}"));

                        ++fastMeasuringChannelCount;
                    }
                }
            }

            // Also fires when devices were found but none of their channels had any variables.
            if (fastMeasuringChannelCount == 1)
            {
                Logger.Warning("No device found supporting fast measuring channels!");
            }

            Logger.Unindent();
        }

        /// <summary>
        /// Exposes the same check GenerateFastMeasuring uses, for the current DeviceController.
        /// </summary>
        public bool IsFastMeasuringEnabled()
        {
            return MadaServices.IsFastMeasuringEnabled(DeviceController);
        }

        /// <summary>
        /// Writes a Sensor entry for each PositionTracker component whose ActualPosition sinks
        /// include an RDC, micro RDC or EL5021. Trackers without such a sink, or whose sensor
        /// sub-file comes back null, are left out. The tracker ID becomes the sensor ID and also
        /// builds the sub-file identifier.
        /// </summary>
        private void GenerateSensorConfig(
            NextGenDriveTechFile nextGenDriveTechFile)
        {
            var sensorFileGenerator = MadaFileGeneratorFactory.GetMadaFileGenerator<SensorFileGenerator>();

            var positionTrackingDevices = DeviceController.ControllerComponents
                .Where(x => x.ComponentType == "PositionTracker");

            foreach (var positionTrackingDevice in positionTrackingDevices)
            {
                var positionTrackingDeviceSinks = positionTrackingDevice
                    .GetConnectionSinks<IControllerComponent, IInterfaceConnection>("ActualPosition");

                // Only generate if element is connected to an allowed resolver device
                var c = positionTrackingDeviceSinks.FirstOrDefault(
                    s => ControllerComponentTypes.IsRdcOrMicroRdc(s) || s.ComponentType == "EL5021");
                if (c == null)
                {
                    continue;
                }

                var positionTrackerId = MadaServices.GetPositionTrackerId(positionTrackingDevice);

                var sensorFile = sensorFileGenerator.GenerateMadaFile(
                    positionTrackingDevice,
                    GetSensorIdentifier(positionTrackerId));

                if (sensorFile != null)
                {
                    var sensor = new Sensor()
                    {
                        ID = positionTrackerId,
                        ConfigFile = sensorFile
                    };

                    nextGenDriveTechFile.SensorConfig.Sensor.Add(sensor);
                }
            }
        }

        /// <summary>
        /// Checks that the supplies need no more ballast resistors than the controller allows, then
        /// writes one supply element per supply, with its sub-file, its summed capacity and, for
        /// newer versions, its energy-supply attributes.
        /// </summary>
        private void GenerateSupplyConfig(
            NextGenDriveTechFile nextGenDriveTechFile,
            IEnumerable<IControllerComponent> supplyList)
        {
            // Starting budget, used only when BallastResistorMaxCount is absent.
            var ballastResistorsInUse = 2;

            var controllerParametersKrc = ParametersFactory
                .GetParameters<IControllerParametersKrc>(DeviceController, EnvironmentContext);

            if (!controllerParametersKrc.BallastResistorMaxCount.Exists)
            {
                GeneratorExceptions.ThrowMissingBallastResistorMaxCount(DeviceController);
            }
            else
            {
                var controllerDriveBoxCount = 0;
                if (controllerParametersKrc.DriveBox.Exists && controllerParametersKrc.DriveBoxCount.Exists)
                {
                    controllerDriveBoxCount = ControllerInfo.DriveBoxFromString(controllerParametersKrc.DriveBox.Value)
                        .BallastResistorMaxCount;
                }

                // Budget = controller maximum + per-drive-box maximum × drive-box count, e.g. 4 +
                // 2 × 1 = 6; the drive-box term is 0 unless both DriveBox and DriveBoxCount exist.
                ballastResistorsInUse = controllerParametersKrc.BallastResistorMaxCount.Value
                                        + controllerDriveBoxCount * controllerParametersKrc.DriveBoxCount.Value;
            }

            foreach (var supply in supplyList)
            {
                // Defaults kept when the resistor pack or its properties are missing.
                var supplyPower = 1600;
                var resistorCount = 2;

                const string ballastResistorLink = "BallastResistorLink";
                var ballastResistor = supply.GetConnectionOpposites<
                    IControllerComponent,
                    IInterfaceConnection>(ballastResistorLink).FirstOrDefault();

                if (ballastResistor == null)
                {
                    GeneratorExceptions.ThrowMissingBallastResistorPack(supply);
                }
                else
                {
                    if (!ballastResistor.PropertiesRoot.ContainsProperty("Power"))
                    {
                        GeneratorExceptions.ThrowMissingBallastResistorPackPower(ballastResistor);
                    }
                    else
                    {
                        supplyPower = ballastResistor.PropertiesRoot.GetValue<int>("Power");
                        // -1 marks RealPower as absent; any other value replaces Power, so Power
                        // 1600 with RealPower 1200 gives 1200.
                        var realPower = ballastResistor.PropertiesRoot.GetValue<int>("RealPower", -1);
                        if (realPower != -1)
                        {
                            // Always overwrite supply power with the real power
                            supplyPower = realPower;
                        }
                    }

                    if (!ballastResistor.PropertiesRoot.ContainsProperty("ResistorCount"))
                    {
                        GeneratorExceptions.ThrowMissingBallastResistorPackCountOfResistors(ballastResistor);
                    }
                    else
                    {
                        resistorCount = ballastResistor.PropertiesRoot.GetValue<int>("ResistorCount");
                    }
                }

                // Each supply consumes its pack's resistors from one shared budget in list order:
                // with a budget of 6 and packs of 2, the fourth supply brings it to -2 and takes
                // the ThrowBallastResistorsCountToLow branch. The budget is never restored, so
                // every later supply stays below zero as well.
                ballastResistorsInUse -= resistorCount;

                if (ballastResistorsInUse < 0)
                {
                    GeneratorExceptions.ThrowBallastResistorsCountToLow(DeviceController, ballastResistor);
                }
                else
                {
                    var supplyFile = MadaFileGeneratorFactory.GetMadaFileGenerator<SupplyFileGenerator>()
                        .GenerateMadaFile(supply, supplyPower);
                    var supplyElement = new SupplyElement(supplyFile);
                    var capacity = 0.0;
                    var supplyCapacity = MadaServices.GetCapacity(supply);
                    if (!supplyCapacity.HasValue || supplyCapacity < 0)
                    {
                        GeneratorExceptions.ThrowCapacityNotFoundForDevice(supply);
                    }
                    else
                    {
                        capacity = supplyCapacity.Value;
                    }

                    // Reset for each supply so that components from another supply's circuit are
                    // not counted here.
                    intermediateCircuitComponents = supply.GetConnectionSinks<
                            IControllerComponent,
                            IInterfaceConnection>("SupplyLink")
                        .ToArray();
                    CollectSupplyChildrens(intermediateCircuitComponents);
                    if (intermediateCircuitComponents != null)
                    {
                        foreach (var c in intermediateCircuitComponents)
                        {
                            var pCapacity = MadaServices.GetCapacity(c);
                            if (!pCapacity.HasValue || (pCapacity < 0))
                            {
                                GeneratorExceptions.ThrowCapacityNotFoundForDevice(c);
                            }
                            // Capacity is the supply's own value plus that of every component
                            // found beneath it.
                            capacity += pCapacity.Value;
                        }
                    }

                    // Rounded to 7 decimal places, e.g. 0.00123456789 becomes 0.0012346.
                    supplyElement.Capacity = Math.Round(capacity, 7);

                    SetEnergySupplyAttributes(supplyElement, controllerParametersKrc);

                    nextGenDriveTechFile.SupplyConfig.Supply.Add(supplyElement);
                }
            }
        }

        /// <summary>
        /// for KRC8.7.4+
        /// </summary>
        private void SetEnergySupplyAttributes(
            SupplyElement supplyElement,
            IControllerParametersKrc controllerParametersKrc)
        {
            // Nothing is written below 8.7.4. Otherwise the nominal voltage is always set, while
            // Setup and the voltage limits are set only when EnergySupplyType exists and parses as
            // an EnergySupplyType.
            if (VersionToGenerateFor < new Version(8, 7, 4))
            {
                return;
            }

            supplyElement.NominalSupplyVoltage = GetIntermediateVoltage(controllerParametersKrc);

            // Check if variable exists before access to avoid error message.
            if (!controllerParametersKrc.EnergySupplyType.Exists)
            {
                return;
            }

            if (!Enum.TryParse(controllerParametersKrc.EnergySupplyType.Value, out EnergySupplyType energySupplyType))
            {
                return;
            }

            // Setup receives the raw parameter string, not the parsed enum value.
            supplyElement.Setup = controllerParametersKrc.EnergySupplyType.Value;

            switch (energySupplyType)
            {
                case EnergySupplyType.Recuperative:
                    // don't write StorageSupply-attributes
                    break;
                case EnergySupplyType.Storage:
                    // Only the Storage type writes the min and max limits; Recuperative writes
                    // neither, and any other parsed value throws.
                    supplyElement.MinSupplyVoltage = controllerParametersKrc.MinSupplyVoltage.Value;
                    supplyElement.MaxSupplyVoltage = controllerParametersKrc.MaxSupplyVoltage.Value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Storage supplies report NominalSupplyVoltage unchanged; every other case, including a
        /// missing or unparsable type, passes it through ToIntermediateVoltage.
        /// </summary>
        private static int GetIntermediateVoltage(IControllerParametersKrc controllerParametersKrc)
        {
            if (controllerParametersKrc.EnergySupplyType.Exists &&
                Enum.TryParse(controllerParametersKrc.EnergySupplyType.Value, out EnergySupplyType energySupplyType) &&
                energySupplyType == EnergySupplyType.Storage)
            {
                return controllerParametersKrc.NominalSupplyVoltage.Value;
            }

            return ConverterExtensions.ToIntermediateVoltage(controllerParametersKrc.NominalSupplyVoltage.Value);
        }

        /// <summary>
        /// Priority: a coupling-group name when the node can be decoupled; otherwise the node's own
        /// identifier when UseAxisNamePattern is set; otherwise AxisFileNamePattern formatted with
        /// the drive ID.
        /// </summary>
        private string GetDriveIdentifier(int driveId, IKinematicNode kinematicNode)
        {
            if (IsCouplingGroupNode(kinematicNode, out var couplingGroupName))
            {
                return couplingGroupName;
            }

            if (MadaComponentConfiguration.UseAxisNamePattern)
            {
                return kinematicNode.GetIdentifier();
            }

            return string.Format(MadaComponentConfiguration.AxisFileNamePattern, driveId);
        }

        /// <summary>
        /// The sensor sub-file identifier is SensorFileNamePattern formatted with the tracker ID.
        /// </summary>
        private string GetSensorIdentifier(int sensorId)
        {
            return string.Format(MadaComponentConfiguration.SensorFileNamePattern, sensorId);
        }

        /// <summary>
        /// For a node that can be decoupled, gives its CouplingGroupId a stable number and returns
        /// the formatted group name. Numbers persist in couplingGroups: the first group seen gets 1
        /// and each new one gets the current count + 1, so groups A, B, A give Cg1, Cg2, Cg1 with
        /// the fallback pattern.
        /// </summary>
        private bool IsCouplingGroupNode(
            IKinematicNode kinematicNode,
            out string couplingGroupName)
        {
            if (!kinematicNode.DecouplingPossible)
            {
                // this is no coupling group node
                couplingGroupName = null;
                return false;
            }

            var couplingGroupId = kinematicNode.CouplingGroupId;
            if (couplingGroups == null)
            {
                couplingGroups = new Dictionary<string, int>();

                // always use 1 for KR TA to overwatch the drives in the KPP mode
                couplingGroups[couplingGroupId] = 1;
            }

            // A configured pattern without "{0}" would format to the same text for every group, so
            // "Cg{0}" is used instead.
            var namePattern = MadaComponentConfiguration.CouplingGroupNamePattern.Contains("{0}")
                ? MadaComponentConfiguration.CouplingGroupNamePattern
                : "Cg{0}";

            if (couplingGroups.ContainsKey(couplingGroupId))
            {
                couplingGroupName = string.Format(namePattern, couplingGroups[couplingGroupId]);
                return true;
            }

            // Count + 1 is the next free number because numbers are handed out consecutively from
            // 1.
            var cgCount = couplingGroups.Values.Count + 1;
            couplingGroups[couplingGroupId] = cgCount;
            couplingGroupName = string.Format(namePattern, cgCount);

            return true;
        }
    }
}
