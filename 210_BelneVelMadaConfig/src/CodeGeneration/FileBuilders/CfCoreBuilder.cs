/*
 * Rewrites the CFCore axis configuration so it holds the robot's own axes followed by one
 * generated entry for each non-simulated drive channel. DoPreBuildActions must run first: it loads
 * the file model into the shared core field, cuts its axis list down to the robot's controlled
 * axis count, and hands that list to the waggon driver channel provider. Build then appends one
 * axis node per channel and saves the model as a build result. Each node's controller, filters and
 * waggon driver interface references come from the channel's joint-level parameters. The channel
 * provider carries state from one axis to the next and is advanced once for each channel that
 * defines waggon driver interfaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileModel.CFCore;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Represents the builder for possible external axis in the robot
    /// </summary>
    public class CfCoreBuilder : XmlFileBuilder
    {
        #region Fields

        private readonly IKinematicMachineInformationProvider robotInformationProvider;
        private readonly IEnumerable<DriveChannel> axisGroups;
        private readonly IWaggonDriverChannelProvider channelProvider;
        /// <summary>
        /// Holds the loaded CFCore model. DoPreBuildActions sets it and Build extends it, and it
        /// stays null until DoPreBuildActions has run, so Build depends on that call order.
        /// </summary>
        private CFCore core;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CfCoreBuilder"/> class.
        /// </summary>
        /// <param name="deviceController">The device controller</param>
        /// <param name="serviceProvider">The service provider</param>
        /// <param name="externalFileProvider">The external file provider</param>
        /// <param name="axisGroups">The axis groups representing external axes</param>
        /// <param name="robotInformationProvider">The robot information provider</param>
        /// <param name="channelProvider">WD interface channel provider</param>
        public CfCoreBuilder(IDeviceController deviceController, IServiceProvider serviceProvider,
            IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisGroups,
            IKinematicMachineInformationProvider robotInformationProvider,
            IWaggonDriverChannelProvider channelProvider)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisGroups = axisGroups;
            this.robotInformationProvider = robotInformationProvider;
            this.channelProvider = channelProvider;
            // The path provider comes from the static factory rather than from the service
            // provider, and it gives the same CFCore path for the presence check, for loading and
            // for saving.
            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        /// <summary>
        /// Checks the plausibility.
        /// </summary>
        /// <returns>
        /// An <see cref="IPlausibilityCheckResult"/> showing whether there are any plausibility errors
        /// </returns>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            // Sets TargetFile before the presence check. DoPreBuildActions sets it again, so
            // loading there does not depend on this method having run.
            this.TargetFile = this.FilePathProvider.GetPath(ConfigFiles.CfCore);
            return this.CheckFilePresence<CFCore>(true);
        }

        /// <summary>
        /// Builds the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        public override void Build(IPlatformModel model)
        {
            // Starts from the robot axes left by DoPreBuildActions, so new nodes are appended
            // after them in channel order; for example, 4 robot axes and two real channels give 6
            // entries.
            var axes = new List<tAxisConfigurationAxis>(core.AxisConfiguration);

            // add nodes for axes mounted
            foreach (var axis in this.axisGroups)
            {
                // Simulated channels get no axis node, and so they also get no waggon driver
                // interfaces and cause no channel increment.
                if (!axis.Simulation)
                {
                    this.CreateAxisNode(axis, axes);
                }
            }

            // save file
            core.AxisConfiguration = axes.ToArray();

            // Saves to the same CFCore path the model came from with AddOrOverwrite, and passes
            // the returned build result on to the model.
            var fileManifestEntries = new List<IBuildResult>
            {
                this.ExternalFileProvider.SaveExternalFile(
                core,
                this.FilePathProvider.GetPath(ConfigFiles.CfCore),
                ExternalFileAdditionType.AddOrOverwrite)
            };

            model.AddBuildResults(fileManifestEntries);
        }

        public override void DoPreBuildActions(IPlatformModel model)
        {
            this.TargetFile = this.FilePathProvider.GetPath(ConfigFiles.CfCore);
            core = this.GetFileModel<CFCore>();
            var axes = new List<tAxisConfigurationAxis>();

            // get axis from central robot file
            for (var i = 0; i < robotInformationProvider.ControlledAxesCount; i++)
            {
                // Keeps only the first ControlledAxesCount entries so that Build can append the
                // external axes again. For example, a count of 5 with 7 entries in the file keeps
                // indices 0–4, while a count of 5 with only 4 entries throws when i reaches 4.
                if (i >= core.AxisConfiguration.Length)
                {
                    throw new InvalidDataException(
                        $"Number of axis in robot ({robotInformationProvider.ControlledAxesCount}) does not match the number of axis in CFCore.xml ({core.AxisConfiguration.Length})");
                }

                axes.Add(core.AxisConfiguration[i]);
            }

            core.AxisConfiguration = axes.ToArray();
            // The channel provider is initialised with the trimmed robot axes before any axis node
            // is built, because CreateWagonDriverInterfaceNode later asks it for calculated
            // channels and advances it.
            channelProvider.Init(core.AxisConfiguration);
        }

        /// <summary>
        /// Creates and adds filters from a given drive channel.
        /// </summary>
        /// <param name="axisGroup">The axis group.</param>
        /// <param name="filterName">The filter name.</param>
        /// <returns>A list of filters</returns>
        private static List<tFilter> CreateFilters(IList<IKinematicNodeWrapper> axisGroup, string filterName)
        {
            // Only the first node of the channel supplies parameters, so the channel must hold at
            // least one node.
            var configProvider = axisGroup[0].MadaParameterProvider;
            var filters = new List<tFilter>();

            // Each entry of the joint-level group named filterName becomes one filter, with its ID
            // and ConfigFile sub-parameters looked up by name.
            foreach (var filterParameter in configProvider.GetMadaParameterGroup(MadaLevel.Joint, filterName))
            {
                var filter = new tFilter
                {
                    ID = configProvider.GetMadaByName(filterParameter.SubParameters, "ID").ParameterValue.ToString()
                };

                // ConfigFileName is set only when the ConfigFile value is non-empty, and is left
                // null otherwise.
                if (!string.IsNullOrEmpty(
                        configProvider.GetMadaByName(filterParameter.SubParameters, "ConfigFile").ParameterValue
                            .ToString()))
                {
                    filter.ConfigFileName = configProvider
                        .GetMadaByName(filterParameter.SubParameters, "ConfigFile").ParameterValue.ToString();
                }

                // An entry with an empty ID produces no filter, even when it names a config file.
                if (!string.IsNullOrEmpty(filter.ID))
                {
                    filters.Add(filter);
                }
            }

            return filters;
        }

        /// <summary>
        /// Creates the axis node.
        /// </summary>
        /// <param name="driveChannel">The drive channel.</param>
        /// <param name="axes">The axes list.</param>
        private void CreateAxisNode(DriveChannel driveChannel, List<tAxisConfigurationAxis> axes)
        {
            var configProvider = driveChannel[0].MadaParameterProvider;
            // The controller ID is the channel's ControllerTypeId converted to text.
            var axis = new tAxisConfigurationAxis
                           {
                               Control =
                                   new tControl
                                       {
                                           Controller =
                                               new tController
                                                   {
                                                       ID = driveChannel.ControllerTypeId.ToString()
                                                   }
                                       }
                           };
            var preFilters = CreateFilters(driveChannel, "PreFilters");
            var postFilters = CreateFilters(driveChannel, "PostFilters");

            // The controller config file is set only when ParameterExists reports the
            // ConfigFile/Controller joint parameter.
            if (configProvider.ParameterExists(MadaLevel.Joint, "ConfigFile", "Controller"))
            {
                axis.Control.Controller.ConfigFileName = configProvider.GetValue(MadaLevel.Joint, "ConfigFile", "Controller");
            }

            // Filter arrays are assigned only when non-empty, so an axis without filters keeps
            // null PreFilter and PostFilter values rather than empty arrays.
            if (preFilters.Count > 0)
            {
                axis.Control.PreFilter = preFilters.ToArray();
            }

            if (postFilters.Count > 0)
            {
                axis.Control.PostFilter = postFilters.ToArray();
            }

            // Called once for each real channel, and it advances the shared channel state when the
            // channel defines waggon driver interfaces.
            this.CreateWagonDriverInterfaceNode(axis, driveChannel);

            axes.Add(axis);
        }

        /// <summary>
        /// Creates the wagon driver interface node (If necessary)
        /// </summary>
        /// <param name="axis">The axis to create the node for</param>
        /// <param name="driveChannel">The channel to create the wagon driver interface for</param>
        private void CreateWagonDriverInterfaceNode(tAxisConfigurationAxis axis, DriveChannel driveChannel)
        {
            var configProvider = driveChannel[0].MadaParameterProvider;

            // A channel without a WaggonDriverInterfaces group returns here and does not reach
            // IncrementChannels.
            if (!configProvider.ParameterExists(MadaLevel.Joint, "WaggonDriverInterfaces"))
            {
                return;
            }

            var interfaceParentParam = configProvider.GetMadaByName(MadaLevel.Joint, "WaggonDriverInterfaces");

            var interfaces = new tControlWDInterfaces();
            // Each property of tControlWDInterfaces is one interface slot. A slot is filled only
            // when a sub-parameter with exactly that property name exists and its Active value
            // converts to true.
            var allInterfaceTypes = interfaces.GetType().GetProperties();
            var interfacesActive = false;
            foreach (var interfaceType in allInterfaceTypes)
            {
                var type = interfaceType;
                var parameter =
                    interfaceParentParam.SubParameters.FirstOrDefault(m => m.ParameterName == type.Name);
                if (parameter != null && Convert.ToBoolean(
                        configProvider.GetMadaByName(parameter.SubParameters, "Active").ParameterValue))
                {
                    // set flag if there is a wd interface activated at all
                    interfacesActive = true;
                    var driverRef = new tWaggonDriverRef();
                    var indexParam = configProvider.GetMadaByName(parameter.SubParameters, "Index");
                    // Index keeps its default value when the Index parameter or its value is
                    // missing.
                    if (indexParam != null && indexParam.ParameterValue != null)
                    {
                        driverRef.Index = ushort.Parse(indexParam.ParameterValue.ToString());
                    }

                    // In an unchecked context the cast keeps only the low 16 bits, so a configured
                    // 70000 becomes 4464.
                    var parameterChannel = (ushort)Convert.ToUInt32(configProvider.GetMadaByName(parameter.SubParameters, "Channel").ParameterValue);
                    var calculated = Convert.ToBoolean(configProvider.GetMadaByName(parameter.SubParameters, "Calculated").ParameterValue);
                    // When Calculated is true, the channel comes from the provider for this Index,
                    // and the configured Channel value is read but not used.
                    driverRef.Channel = calculated ? channelProvider.GetActualWaggonDriverChannel(driverRef.Index) : parameterChannel;

                    // Reflection writes the reference into the matching property, so that
                    // property's type must accept a tWaggonDriverRef.
                    type.SetValue(interfaces, driverRef);
                }
            }

            // The interfaces node is attached only if at least one slot was active; otherwise the
            // axis keeps no WaggonDriverInterfaces.
            if (interfacesActive)
            {
                axis.WaggonDriverInterfaces = interfaces;
            }

            // Advances the shared channel state once per channel that has the parameter group,
            // whether or not any interface in it was active.
            channelProvider.IncrementChannels();
        }
    }
}
