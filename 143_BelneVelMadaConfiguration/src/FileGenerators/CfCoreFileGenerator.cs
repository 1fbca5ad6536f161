/*
 * Builds the CFCore configuration file for one device controller and adds it to the file model.
 * GenerateMadaFile creates the file object and then fills it in three passes: supply elements,
 * drive axes, then sensor axes for position trackers. All three passes share a list of driver ids
 * and a per-driver map of channel entries. A driver's position in that list and an entry's
 * position in its map list become the Index and Channel values written into each interface
 * element, so the pass order fixes those numbers. Drive axes also get pre- and postfilters from
 * the drive parameters, and two fixed prefilter ids are added or removed depending on whether the
 * controller needs vector move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Generated.CFCore;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class CfCoreFileGenerator : MadaFileGenerator
    {
        public CfCoreFileGenerator(
            IMadaFileGeneratorFactory madaFileGeneratorFactory,
            IMadaFileModel madaFileFileModel,
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        /// <summary>
        /// driveDict maps each drive to its door axis id, and only one axis element is made per
        /// distinct id. Indentation is undone in the finally block so a failing pass still restores
        /// the log indent. The success message is logged only when no exception escapes.
        /// </summary>
        public virtual void GenerateMadaFile(
            IDictionary<IDrive, int> driveDict,
            IList<IControllerComponent> supplyList,
            IPlatformModel platformModel)
        {
            VersionElement version = GetVersion(null);

            Logger.Info("Starting generation of 'CFCore.xml' for device controller '{0}'.", DeviceController.DisplayName);
            Logger.Indent();
            try
            {
                // These controller parameters are used only to fill the trace sample count below.
                IControllerParametersKrc controllerParameters =
                    ParametersFactory.GetParameters<IControllerParametersKrc>(DeviceController, EnvironmentContext);

                CFCoreFile coreFile = new CFCoreFile(version, "Config:\\User\\Common\\Mada\\CFCore.xml");

                coreFile.KrcVersion = VersionToGenerateFor;

                coreFile.ECATConfigFile.Value = "ecatms_config.xml";
                coreFile.Trace.Samples = controllerParameters.TraceSamples.Value;

                // These two collections are the shared accumulators for all passes. A driver id is
                // always added to the list and to the dictionary together, so list position and
                // dictionary key stay in step.
                List<String> waggonDriverList = new List<String>();
                Dictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels =
                    new Dictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>>();

                // Order matters: driver ids get their indices in first-seen order, so supplies
                // register first, then drives, then sensor axes. Reordering these calls changes
                // the Index values written to the file.
                CreateSupplyConfiguration(coreFile, supplyList, waggonDriverList, waggonDriverChannels);
                CreateDriveConfiguration(coreFile, driveDict, waggonDriverList, waggonDriverChannels);
                CreateSensorAxes(coreFile, waggonDriverList, waggonDriverChannels);

                var waggonDriverGenerator = MadaFileGeneratorFactory.GetMadaFileGenerator<CfCoreWaggonDriverFileGenerator>();
                // The waggon driver generator has to run after every pass, because it consumes the
                // completed channel map; its return value is stored in the core file.
                coreFile.WaggonDriverConfigFile.Value = waggonDriverGenerator.GenerateMadaFile(waggonDriverChannels, platformModel);

                // The manifest's action parameter repeats the path passed to the CFCoreFile
                // constructor, so the two strings must be changed together.
                coreFile.Manifest = new ExternalFileManifest
                {
                    ElementType = "Config",
                    ActionParameter = "Config:\\User\\Common\\Mada\\CFCore.xml",
                    AdditionType = ExternalFileAdditionType.InsertIfNotExists
                };

                MadaFileModel.AddFile(coreFile);
            }
            finally
            {
                Logger.Unindent();
            }
            Logger.Info("Successfully generated 'CFCore.xml' for device controller '{0}'.", DeviceController.DisplayName);
        }

        /// <summary>
        /// For each channel that has a known driver, and each interface the channel type keeps, the
        /// callback picks the channel variable; a null result skips that interface. The method
        /// registers the driver and finds or creates an entry keyed on field bus description,
        /// channel type id and variable index. It then writes a named interface element whose Index
        /// is the driver's list position and whose Channel is the entry's position.
        /// responsibleComponent is used only for log text, while opposite is passed through
        /// unchanged to the callback.
        /// </summary>
        private void AddWaggonDriverInterfaces(
            IEnumerable<FullDeviceChannelInfo> channelInfos,
            INamedDomainObject opposite,
            IList<string> waggonDriverList,
            IDictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels,
            CFCoreWaggonDriverInterfacesElement waggonDriverInterfacesElement,
            Func<FullDeviceChannelInfo, INamedDomainObject, InterfaceDescription, IChannelVariable> getChannelVariable,
            IControllerComponent responsibleComponent)
        {
            foreach (FullDeviceChannelInfo channelInfo in channelInfos)
            {
                // Channel types that have no driver in the database contribute nothing to the
                // configuration.
                DriverDescription driver = MadaDataBase.GetDriver(channelInfo.Channel.Type);
                if (driver == null)
                {
                    Logger.Debug("No waggon driver was found for channel type {0}",
                        channelInfo.Channel.Type.Id);
                    continue;
                }

                IEnumerable<InterfaceDescription> interfaceDescriptions = GetInterfaceDescriptions(channelInfo);
                foreach (InterfaceDescription description in interfaceDescriptions)
                {
                    IChannelVariable variable = getChannelVariable(channelInfo, opposite, description);
                    if (variable == null)
                    {
                        Logger.Debug("No channel variable was found for {0}", description.InterfaceId);
                        continue;
                    }

                    // The list and dictionary only grow here and always together, so an id missing
                    // from the list is also missing as a key, and the dictionary Add cannot hit a
                    // duplicate.
                    if (!waggonDriverList.Contains(driver.Id))
                    {
                        waggonDriverList.Add(driver.Id);
                        waggonDriverChannels.Add(driver.Id, new Dictionary<ChannelIoType, IList<WaggonDriverEntry>>());
                    }

                    ChannelIoType ioType;
                    // The direction is inverted from the driver's side. For example, an Input
                    // channel's entry is stored under waggonDriverChannels[driver.Id][Output]. Any
                    // other IO type goes under None.
                    switch (channelInfo.Channel.IoType)
                    {
                        case ChannelIoType.Input:
                            ioType = ChannelIoType.Output;
                            break;
                        case ChannelIoType.Output:
                            ioType = ChannelIoType.Input;
                            break;
                        default:
                            ioType = ChannelIoType.None;
                            break;
                    }

                    if (!waggonDriverChannels[driver.Id].ContainsKey(ioType))
                    {
                        waggonDriverChannels[driver.Id].Add(ioType, new List<WaggonDriverEntry>());
                    }

                    int channelIndex = channelInfo.Channel.ChannelVariables.IndexOf(variable);
                    IList<WaggonDriverEntry> waggonDriverEntries = waggonDriverChannels[driver.Id][ioType];
                    // Entries are only created when this lookup finds nothing, so at most one
                    // entry matches. Two interfaces that resolve to the same variable of the same
                    // channel therefore share a single entry and get the same Channel number.
                    WaggonDriverEntry waggonDriverEntry = waggonDriverEntries.SingleOrDefault(o =>
                            o.FieldBusDescription == channelInfo.FieldBusDescription &&
                            o.ChannelTypeId == channelInfo.Channel.Type.Id &&
                            o.ChannelIndex == channelIndex);

                    if (waggonDriverEntry == null)
                    {
                        waggonDriverEntry = new WaggonDriverEntry(
                            channelInfo.FieldBusDescription,
                            channelInfo.Channel.Type.Id,
                            channelIndex,
                            variable);

                        waggonDriverEntries.Add(waggonDriverEntry);
                    }

                    CFCoreWaggonDriverInterfaceElement element = new CFCoreWaggonDriverInterfaceElement(
                        description.InterfaceId);

                    CFCoreWaggonDriverInterfaceElement current =
                        waggonDriverInterfacesElement.Interfaces.FirstOrDefault(
                            i => i.Name.Equals(element.Name));

                    if (current == null)
                    {
                        waggonDriverInterfacesElement.Interfaces.Add(element);
                        // Both numbers are zero-based IndexOf results. For example, if the driver
                        // was the second id registered and its entry is the third in that IO list,
                        // then Index is 1 and Channel is 2.
                        element.Index = (short)waggonDriverList.IndexOf(driver.Id);
                        element.Channel = (short)waggonDriverChannels[driver.Id][ioType].IndexOf(waggonDriverEntry);
                        Logger.Debug("Interface element {0} was added because it is required by waggon driver {1}" +
                                     " (Id={2}) of {3}", element.ToXElement(), driver.Name, driver.Id,
                            responsibleComponent.DisplayName);
                    }
                    else
                    {
                        // When an element with the same name already exists, the first writer wins
                        // unless this interface is marked as overwriting. That is why
                        // GetSortedDriveConnections puts overriding components last.
                        if (description.OverwritesExisting)
                        {
                            current.Index = (short)waggonDriverList.IndexOf(driver.Id);
                            current.Channel = (short)waggonDriverChannels[driver.Id][ioType].IndexOf(waggonDriverEntry);
                            Logger.Debug(
                                "WaggonDriverInterfaceElement '{0}' was overwritten of {1}. New values are {2} ",
                                description.InterfaceId, responsibleComponent.DisplayName, current.ToXElement());
                        }
                        else
                        {
                            Logger.Warning(
                                "WaggonDriverInterfaceElement with name {0} was skipped, because it was" +
                                " already added to the waggon driver {1}", description.InterfaceId,
                                driver.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The filtered list is materialized so that the logging and the caller's loop see the same
        /// set. Interfaces flagged as excluded from the waggon driver configuration never reach the
        /// loop.
        /// </summary>
        private IEnumerable<InterfaceDescription> GetInterfaceDescriptions(FullDeviceChannelInfo channelInfo)
        {
            List<InterfaceDescription> interfaceDescriptions =
                channelInfo.Channel.Type.Interfaces
                    .Where(i => !i.ExcludeFromWaggonDriverConfig)
                    .ToList();

            LoggInterfaces(interfaceDescriptions, channelInfo.Channel.Type);
            return interfaceDescriptions;
        }

        /// <summary>
        /// Writes a debug line listing the interface ids. For example, ids A and B build "A, B, ",
        /// and the trim turns this into "A, B".
        /// </summary>
        private void LoggInterfaces(IList<InterfaceDescription> interfaceDescriptions, IChannelType type)
        {
            if (!interfaceDescriptions.Any())
            {
                Logger.Debug("Channel type {0} does not contains any waggon driver relevant interfaces", type.Id);
                return;
            }

            StringBuilder builder = new StringBuilder();
            foreach (InterfaceDescription description in interfaceDescriptions)
            {
                builder.Append(description.InterfaceId);
                builder.Append(", ");
            }

            Logger.Debug("Channel type {0} contains the interfaces:  {1}", type.Id, builder.ToString().TrimEnd(' ', ','));
        }

        /// <summary>
        /// Processes drives in dictionary enumeration order, and the first drive with a given door
        /// axis id wins. Each axis gets its prefilters, its controller id and its postfilters. It
        /// then gets interface elements from its connected components, taken in the order
        /// GetSortedDriveConnections returns them.
        /// </summary>
        private void CreateDriveConfiguration(CFCoreFile coreFile, IEnumerable<KeyValuePair<IDrive, int>> driveDict,
            IList<String> waggonDriverList,
            IDictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels)
        {
            var generatedDrives = new List<int>();

            foreach (KeyValuePair<IDrive, int> keyValue in driveDict)
            {
                // Drives with the same door axis id can have a difference ( e.g. E1' and E1'')
                int doorAxisId = keyValue.Value;
                if (generatedDrives.Contains(doorAxisId))
                {
                    Logger.Info(
                        "Skipped generation CFCore element for drive (Id={0}) as it was allready generated for an earlier drive",
                        doorAxisId);
                    continue;
                }

                Logger.Info("Generating CFCore element for drive {0} (ID={1})", keyValue.Key.DisplayName,
                    doorAxisId);
                Logger.Indent();

                var axisElement = new CFCoreAxisElement();
                AddPrefilters(axisElement, keyValue.Key);

                axisElement.Control.Controller.ID = MadaServices.GetDriveControlId(keyValue.Key);

                AddPostFilters(axisElement, keyValue.Key);
                // This order decides which component's interface element survives a name clash.
                // RDC components come first, then the others, and overriding components come last.
                List<IControllerComponent> connections = GetSortedDriveConnections(keyValue.Key);

                if (!connections.Any())
                {
                    // A drive with no direct connections falls back to its kinematic node's
                    // connections, but only when decoupling is possible. The node is then passed
                    // as the opposite, so GetDriveChannelVariable resolves the node's master
                    // drive.
                    IKinematicNode kinematicNode = keyValue.Key.GetNode();
                    if (kinematicNode != null && kinematicNode.DecouplingPossible)
                    {
                        connections = kinematicNode.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>(null).ToList();
                        foreach (IControllerComponent connectedComponent in connections)
                        {
                            IEnumerable<FullDeviceChannelInfo> channelInfos =
                                MadaServices.GetComponentChannels(connectedComponent);

                            AddWaggonDriverInterfaces(channelInfos, kinematicNode, waggonDriverList, waggonDriverChannels,
                                axisElement.WaggonDriverInterfaces, GetDriveChannelVariable,
                                connectedComponent);
                        }
                    }
                }
                else
                {
                    foreach (IControllerComponent connectedComponent in connections)
                    {
                        IEnumerable<FullDeviceChannelInfo> channelInfos =
                            MadaServices.GetComponentChannels(connectedComponent);

                        AddWaggonDriverInterfaces(channelInfos, keyValue.Key, waggonDriverList, waggonDriverChannels,
                            axisElement.WaggonDriverInterfaces, GetDriveChannelVariable,
                            connectedComponent);
                    }
                }

                coreFile.AxisConfiguration.Axis.Add(axisElement);
                // The id is recorded only after the axis is added, so later drives with the same
                // door axis id are skipped.
                generatedDrives.Add(doorAxisId);

                Logger.Unindent();
            }
        }

        /// <summary>
        /// Takes an object because it is applied to connection sinks. Returns true only for RDC or
        /// micro RDC components and for components of type EL5021.
        /// </summary>
        private bool IsPositionComponent(object componentCandidate)
        {
            IControllerComponent component = componentCandidate as IControllerComponent;
            if (component == null)
            {
                return false;
            }

            if (ControllerComponentTypes.IsRdcOrMicroRdc(component))
            {
                return true;
            }

            if (component.ComponentType == "EL5021")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates one sensor axis per PositionTracker component, but only if it has an
        /// ActualPosition connection whose sink is a position component; other trackers are
        /// skipped. The axis uses controller id CtrlNop and takes its interfaces from the sink
        /// component's channels.
        /// </summary>
        private void CreateSensorAxes(CFCoreFile coreFile, IList<string> waggonDriverList, IDictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels)
        {
            foreach (IControllerComponent positionTracker in
                DeviceController.ControllerComponents.Where(x => x.ComponentType == "PositionTracker"))
            {
                IInterfaceConnection connection = positionTracker.GetConnections<IInterfaceConnection>("ActualPosition")
                    .FirstOrDefault(c => IsPositionComponent(c.Sink));

                if (connection == null)
                {
                    continue;
                }

                var axisElement = new CFCoreAxisElement();
                axisElement.Control.Controller.ID = "CtrlNop";

                IControllerComponent component = (IControllerComponent)connection.Sink;
                IEnumerable<FullDeviceChannelInfo> channelInfos = MadaServices.GetComponentChannels(component);
                AddWaggonDriverInterfaces(channelInfos, positionTracker, waggonDriverList, waggonDriverChannels,
                    axisElement.WaggonDriverInterfaces, GetPositionTrackerChannelVariable, component);

                coreFile.AxisConfiguration.Axis.Add(axisElement);

                if (!ControllerComponentTypes.IsRdcOrMicroRdc(component))
                {
                    // The index is looked up in the driver list as it stands after the supply
                    // pass, the drive pass and any earlier trackers. It is applied only when the
                    // sink is not an RDC component.
                    EnsurePositionOverride(positionTracker, axisElement, (short)waggonDriverList.IndexOf("100"));
                }
            }
        }

        /// <summary>
        /// Changes only the Index of the IPos element, and only when the tracker has a drive
        /// feeding its ResolverMotorLink that itself has an ActualPosition connection. The
        /// element's Channel stays as AddWaggonDriverInterfaces wrote it.
        /// </summary>
        private void EnsurePositionOverride(IControllerComponent positionTracker, CFCoreAxisElement sensorAxisElement,
            short rdcWaggonDriverIndex)
        {
            IDrive drive = positionTracker.GetConnectionSources<IDrive, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault();
            if (drive == null)
            {
                return;
            }

            IInterfaceConnection connection = drive.GetConnections<IInterfaceConnection>("ActualPosition").FirstOrDefault();
            if (connection == null)
            {
                return;
            }

            CFCoreWaggonDriverInterfaceElement element =
                sensorAxisElement.WaggonDriverInterfaces.Interfaces.FirstOrDefault(
                    i => i.Name.Equals("IPos"));

            if (element != null)
            {
                element.Index = rdcWaggonDriverIndex;
            }
        }

        /// <summary>
        /// Returns the non-overriding components in SortedByType order, followed by the overriding
        /// ones. A PositionTracker whose ActualPosition sink is not an RDC is moved to the end
        /// together with that sink. For example, R (RDC), P (tracker with non-RDC sink S) and T
        /// (plain) give R, T, P, S.
        /// </summary>
        private List<IControllerComponent> GetSortedDriveConnections(IDrive drive)
        {
            List<IControllerComponent> sortedList = new List<IControllerComponent>();
            List<IControllerComponent> overrideList = new List<IControllerComponent>();
            foreach (IControllerComponent connectedComponent in SortedByType(drive))
            {
                IEnumerable<FullDeviceChannelInfo> channelInfos =
                    MadaServices.GetComponentChannels(connectedComponent);

                bool overrides = channelInfos.Any(
                    c => c.Channel.Type.Interfaces.Any(i => i.OverwritesExisting));

                if (overrides)
                {
                    overrideList.Add(connectedComponent);
                }
                else
                {
                    sortedList.Add(connectedComponent);
                }

                if (connectedComponent.ComponentType == "PositionTracker")
                {
                    var potentialPosition = connectedComponent.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("ActualPosition")
                        .FirstOrDefault(c => !ControllerComponentTypes.IsRdcOrMicroRdc(c));

                    if (potentialPosition != null)
                    {
                        // Removing from both lists before re-adding leaves a single copy of the
                        // tracker at the end of the override list, followed directly by its sink.
                        sortedList.Remove(connectedComponent);
                        overrideList.Remove(connectedComponent);
                        overrideList.Add(connectedComponent);
                        overrideList.Add(potentialPosition);
                    }


                }
            }
            sortedList.AddRange(overrideList);
            return sortedList;
        }

        /// <summary>
        /// A lazy iterator that yields RDC and micro RDC components first, then all others, each
        /// group in its original order. The connections are read once into a list when enumeration
        /// starts.
        /// </summary>
        private IEnumerable<IControllerComponent> SortedByType(IDrive drive)
        {
            List<IControllerComponent> rest = new List<IControllerComponent>();
            List<IControllerComponent> connectedComponents =
                drive.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>(null).ToList();

            foreach (IControllerComponent component in connectedComponents)
            {
                if (ControllerComponentTypes.IsRdcOrMicroRdc(component))
                {
                    yield return component;
                }
                else
                {
                    rest.Add(component);
                }
            }

            foreach (IControllerComponent component in rest)
            {
                yield return component;
            }
        }

        /// <summary>
        /// Mutates the drive's prefilter list by dropping duplicate ids, then copies each filter
        /// into the axis. A filter with a missing or empty id aborts generation with a
        /// MadaConfigException. The vector move adjustment runs last, so it sees the configured
        /// filters and does not add a second copy.
        /// </summary>
        private void AddPrefilters(CFCoreAxisElement axis, IDrive drive)
        {
            IDriveParametersKrc driveParameters =
                MadaServices.ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);

            List<string> addedFilters = new List<string>();
            EnsureNoDuplicates(driveParameters.Prefilters);
            foreach (IFilter filter in driveParameters.Prefilters)
            {
                string id = filter.Id.Value;
                if (!filter.Id.Exists || string.IsNullOrEmpty(id))
                {
                    throw new MadaConfigException(ExceptionSource.Invalid,
                        string.Format("Invalid property value of property ID in prefilter element of drive {0}", drive));
                }
                if (!addedFilters.Contains(id))
                {
                    CFCorePreFilterElement element = new CFCorePreFilterElement(id);
                    if (filter.ConfigFileName.Exists)
                    {
                        element.ConfigFileName = filter.ConfigFileName.Value;
                    }
                    axis.Control.PreFilter.Add(element);
                    addedFilters.Add(id);
                }
            }

            RefreshVectorMovePrefilters(axis.Control, drive);
        }

        /// <summary>
        /// Does nothing unless the drive belongs to a robot machine that has a controller. If
        /// vector move is required, the prefilters 203 and 204 are appended when absent. Otherwise,
        /// if vector move was used, they are removed. In every other case the list is left
        /// unchanged.
        /// </summary>
        private void RefreshVectorMovePrefilters(CFCoreControlElement control, IDrive drive)
        {
            IKinematicMachine kinematicMachine = drive.GetMachine();
            if (kinematicMachine == null)
            {
                return;
            }

            IKinematicMachineServices services = MadaServices.GetKinematicMachineServices(kinematicMachine);
            if (!services.IsRobot())
            {
                return;
            }

            IDeviceController deviceController = kinematicMachine.Controller;
            if (deviceController == null)
            {
                return;
            }

            if (MadaServices.IsVectorMoveRequired(deviceController))
            {
                CFCorePreFilterElement contineousPathMotionTrafo =
                    control.GetPreFilter("203");

                CFCorePreFilterElement motionPathVelocityTrafo =
                    control.GetPreFilter("204");

                if (contineousPathMotionTrafo == null)
                {
                    control.PreFilter.Add(new CFCorePreFilterElement("203"));
                }

                if (motionPathVelocityTrafo == null)
                {
                    control.PreFilter.Add(new CFCorePreFilterElement("204"));
                }
            }
            else if (MadaServices.WasVectorMoveUsed(deviceController))
            {
                CFCorePreFilterElement contineousPathMotionTrafo =
                    control.GetPreFilter("203");

                CFCorePreFilterElement motionPathVelocityTrafo =
                    control.GetPreFilter("204");

                if (contineousPathMotionTrafo != null)
                {
                    control.PreFilter.Remove(contineousPathMotionTrafo);
                }

                if (motionPathVelocityTrafo != null)
                {
                    control.PreFilter.Remove(motionPathVelocityTrafo);
                }
            }
        }

        /// <summary>
        /// Mirrors AddPrefilters for postfilters, without the vector move step; a missing or empty
        /// id also throws.
        /// </summary>
        private void AddPostFilters(CFCoreAxisElement axis, IDrive drive)
        {
            IDriveParametersKrc driveParameters =
                MadaServices.ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);

            List<string> addedPostFilters = new List<string>();
            EnsureNoDuplicates(driveParameters.Postfilters);
            foreach (IFilter postFilter in driveParameters.Postfilters)
            {
                string id = postFilter.Id.Value;
                if (!postFilter.Id.Exists ||  string.IsNullOrEmpty(id))
                {
                    throw new MadaConfigException(ExceptionSource.Invalid,
                        string.Format("Invalid property value of property ID in postfilter element of drive {0}",
                            drive));
                }
                if (!addedPostFilters.Contains(id))
                {
                    CFCorePostFilterElement element = new CFCorePostFilterElement(id);
                    if (postFilter.ConfigFileName != null)
                    {
                        element.ConfigFileName = postFilter.ConfigFileName.Value;
                    }
                    axis.Control.PostFilter.Add(element);
                    addedPostFilters.Add(id);
                }
            }
        }

        /// <summary>
        /// Walks backwards so that removals do not shift indices not yet visited, and so that the
        /// last filter with a given id is the one kept. For example, A1, B, A2 becomes B, A2.
        /// Filters whose id does not exist are left untouched.
        /// </summary>
        private void EnsureNoDuplicates(IPropertiesNodeList<IFilter> filters)
        {
            IList<string> addedIds = new List<string>();
            for (int index = filters.Count - 1; index >= 0; index--)
            {
                IFilter filter = filters[index];
                if (filter.Id.Exists)
                {
                    string id = filter.Id.Value;
                    if (addedIds.Contains(id))
                    {
                        filters.Remove(filter);
                    }
                    else
                    {
                        addedIds.Add(id);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one supply element per supply component in list order, even when it ends up with no
        /// interfaces. The opposite is null because the supply callback never reads it.
        /// </summary>
        private void CreateSupplyConfiguration(CFCoreFile coreFile, IEnumerable<IControllerComponent> supplyList,
            List<string> waggonDriverList,
            Dictionary<string, IDictionary<ChannelIoType, IList<WaggonDriverEntry>>> waggonDriverChannels)
        {
            foreach (IControllerComponent powerSupply in supplyList)
            {
                CFCoreSupplyElement supplyElement = new CFCoreSupplyElement();

                AddWaggonDriverInterfaces(MadaServices.GetSupplyChannels(powerSupply), null,
                    waggonDriverList, waggonDriverChannels, supplyElement.WaggonDriverInterfaces,
                    GetSupplyChannelVariable, powerSupply);

                coreFile.SupplyConfiguration.Supply.Add(supplyElement);
            }
        }

        /// <summary>
        /// Answers only for the IPos interface. The opposite is the position tracker and is cast to
        /// a controller component. The method returns the channel variable at the sink index of the
        /// tracker's first ActualPosition connection to a position component, or null if there is
        /// none.
        /// </summary>
        private IChannelVariable GetPositionTrackerChannelVariable(FullDeviceChannelInfo channelInfo,
            INamedDomainObject opposite,
            InterfaceDescription interfaceDescription)
        {
            if (interfaceDescription.InterfaceId != "IPos")
            {
                return null;
            }

            IInterfaceConnection connection =
                ((IControllerComponent)opposite).GetConnections<IInterfaceConnection>("ActualPosition")
                    .FirstOrDefault(c => IsPositionComponent(c.Sink));

            if (connection == null)
            {
                return null;
            }

            return channelInfo.Channel.ChannelVariables[connection.SinkChannelIndex];
        }

        /// <summary>
        /// The master is either a drive or, in the decoupling case, a kinematic node whose master
        /// drive is used. A result comes only from interfaces that name a master interface, and
        /// only if the drive's controller info offers that interface on some channel. The method
        /// then takes the component's connection for that interface that touches the master.
        /// </summary>
        private IChannelVariable GetDriveChannelVariable(FullDeviceChannelInfo channelInfo, INamedDomainObject master,
            InterfaceDescription interfaceDescription)
        {
            IDrive drive = master as IDrive ?? ((IKinematicNode)master).MasterDrive;
            IDriveControllerInfo driveControllerInfo =
                MadaDataBase.GetDriveControllerInfo(MadaServices.GetDriveControlId(drive));

            if (interfaceDescription.MasterInterface != null)
            {
                if (driveControllerInfo.Channels
                    .SelectMany(c => c.Interfaces)
                    .All(i => i.InterfaceId != interfaceDescription.MasterInterface))
                {
                    return null;
                }

                IInterfaceConnection connection =
                    channelInfo.Component.GetConnections<IInterfaceConnection>(interfaceDescription.MasterInterface)
                        .FirstOrDefault(c => Equals(c.Source, master) || Equals(c.Sink, master));

                if (connection == null)
                {
                    // With no connection touching the master, ExternalResolver and EL5021
                    // components fall back to their first connection for the interface and use its
                    // sink channel index.
                    if (channelInfo.Component.ComponentType == "ExternalResolver")
                    {
                        IInterfaceConnection connection1 =
                            channelInfo.Component.GetConnections<IInterfaceConnection>(interfaceDescription.MasterInterface)
                                .FirstOrDefault();

                        if (connection1 != null)
                        {
                            return channelInfo.Channel.ChannelVariables[connection1.SinkChannelIndex];
                        }
                    }

                    if (channelInfo.Component.ComponentType == "EL5021")
                    {
                        IInterfaceConnection connection1 =
                            channelInfo.Component.GetConnections<IInterfaceConnection>(interfaceDescription.MasterInterface)
                                .FirstOrDefault();

                        if (connection1 != null)
                        {
                            return channelInfo.Channel.ChannelVariables[connection1.SinkChannelIndex];
                        }
                    }
                }

                if (connection != null)
                {
                    // This picks the channel index on the component's own side: the sink index
                    // when the component is not the source, and the source index otherwise.
                    if (!Equals(connection.Source, channelInfo.Component))
                    {
                        return channelInfo.Channel.ChannelVariables[connection.SinkChannelIndex];
                    }

                    return channelInfo.Channel.ChannelVariables[connection.SourceChannelIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// Answers only for interfaces whose master interface is Supply. It always returns the
        /// channel's first variable, and First throws if the channel has no variables.
        /// </summary>
        private IChannelVariable GetSupplyChannelVariable(FullDeviceChannelInfo channelInfo,
            INamedDomainObject opposite,
            InterfaceDescription interfaceDescription)
        {
            if (interfaceDescription.MasterInterface != "Supply")
            {
                return null;
            }

            return channelInfo.Channel.ChannelVariables.First();
        }
    }
}
