/*
 * Generates one controller-parameter XML file per axis from the machine data of that axis's
 * kinematic node. CheckPlausibility looks up the named machine-data entries that the build later
 * reads, and it stops at the first one that is missing. Build walks the same axis groups in the
 * same order and fills a fresh CtrlParam for each node through the Create helpers. It then saves
 * that CtrlParam to a new file at the path for the node's axis index. The helpers use their
 * lookups without null checks, so they depend on those entries existing. DoPreBuildActions does
 * nothing here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;
using BelneVel.MadaConfig.FileHelper;
using BelneVel.MadaConfig.FileModel.NGCtrl;
using Version = BelneVel.MadaConfig.FileHelper.Version;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Building the ngctrl.xml for the next generation of MADA.
    /// </summary>
    public class NextGenCtrlBuilder : XmlFileBuilder
    {
        /// <summary>
        /// Each DriveChannel is enumerated as a sequence of IKinematicNodeWrapper items, one per
        /// axis. CheckPlausibility and Build both walk these groups in the same order, so the nodes
        /// that are checked are the nodes that get files.
        /// </summary>
        private readonly IEnumerable<DriveChannel> axisGroups;

        /// <summary>
        /// Constructor to create a <see cref="NextGenCtrlBuilder" /> instance.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="externalFileProvider">The external file provider to write the generated files.</param>
        /// <param name="axisGroups">The axis groups to generate the config files for.</param>
        public NextGenCtrlBuilder(IDeviceController deviceController, IServiceProvider serviceProvider,
            IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisGroups) :
            base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisGroups = axisGroups;
            // The path provider is fixed to the default type; Build asks it for one controller
            // file path per axis index.
            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        /// <inheritdoc />
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            // On failure only the HasUnresolvedErrors flag is set; the result does not record
            // which node or which name was missing.
            var plausibilityCheckResult = new PlausibilityCheckResult {ResultName = "NGCtrlBuilderCheck"};

            foreach (var axisGroup in this.axisGroups)
            {
                foreach (IKinematicNodeWrapper kinematicNodeWrapper in axisGroup)
                {
                    // Only the first drive of each joint is read, the same drive that Build passes
                    // to the helpers.
                    var drive = kinematicNodeWrapper.KinematicNode.Joint.Drives[0];
                    // Controller is looked up in the joint's machine data, ID among Controller's
                    // sub-parameters, and the six remaining names in the drive's machine data,
                    // matching where the Create helpers look.
                    var controllerMada =
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(
                            kinematicNodeWrapper.KinematicNode.Joint.MachineData, "Controller");

                    if (controllerMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        // break leaves only the loop over this group's nodes. The flag check after
                        // that loop also stops the outer loop, so checking ends at the first
                        // missing entry across all groups.
                        break;
                    }

                    var idMada = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(controllerMada.SubParameters,
                        "ID");

                    if (idMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        break;
                    }

                    var ctrlGlobalParamsMada =
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                            "CtrlGlobalParameters");

                    if (ctrlGlobalParamsMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        break;
                    }


                    var ctrlParamMada =
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                            "CtrlParameter");

                    if (ctrlParamMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        break;
                    }

                    // Only the presence of the four DefaultController entries is checked. Their
                    // values are not tested here, although CreateDefaultControllerNode parses them
                    // as doubles.
                    var defaultControllerPosGainMada =
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                            "DefaultControllerPosGain");

                    if (defaultControllerPosGainMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        break;
                    }

                    var defaultControllerPosIntTimeMada =
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                            "DefaultControllerPosIntTime");

                    if (defaultControllerPosIntTimeMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        break;
                    }

                    var defaultControllerVelGainMada =
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                            "DefaultControllerVelGain");

                    if (defaultControllerVelGainMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        break;
                    }

                    var defaultControllerVelIntTimeMada =
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                            "DefaultControllerVelIntTime");

                    if (defaultControllerVelIntTimeMada == null)
                    {
                        plausibilityCheckResult.HasUnresolvedErrors = true;
                        break;
                    }
                }

                // Carries the inner break out to the loop over groups.
                if (plausibilityCheckResult.HasUnresolvedErrors)
                    break;
            }

            return plausibilityCheckResult;
        }

        /// <inheritdoc />
        public override void Build(IPlatformModel model)
        {
            // The results are collected and handed to the model in a single AddBuildResults call
            // once every file has been saved.
            var buildResults = new List<IBuildResult>();

            foreach (var axisGroup in this.axisGroups)
            {
                foreach (IKinematicNodeWrapper kinematicNodeWrapper in axisGroup)
                {
                    var drive = kinematicNodeWrapper.KinematicNode.Joint.Drives[0];
                    // A new CtrlParam is created for each node, so no element carries over from
                    // one axis file to the next.
                    var ctrlParam = new CtrlParam();
                    CreateFileHeader(ctrlParam, model);
                    CreateControllerNode(ctrlParam, kinematicNodeWrapper.KinematicNode, kinematicNodeWrapper);
                    CreateGlobalParameterNodes(ctrlParam, drive, kinematicNodeWrapper);
                    CreateParameterNode(ctrlParam, drive, kinematicNodeWrapper);
                    CreateDefaultControllerNode(ctrlParam, drive, kinematicNodeWrapper);
                    // The target path comes from the node's AxisIndex, and each file is added with
                    // the NewFilesBuild addition type.
                    buildResults.Add(this.ExternalFileProvider.SaveToNewExternalFile(ctrlParam,
                        this.FilePathProvider.GetCtrlFilePath(kinematicNodeWrapper.AxisIndex),
                        ExternalFileAdditionType.NewFilesBuild));
                }
            }

            model.AddBuildResults(buildResults);
        }

        /// <inheritdoc />
        public override void DoPreBuildActions(IPlatformModel model)
        {
            // Not used.
        }

        /// <summary>
        /// The label and schema version are both the fixed string "1". The info version comes from
        /// the profile's ControllerVersion, and the machine name from the target device's display
        /// name.
        /// </summary>
        private static void CreateFileHeader(CtrlParam ctrlParam, IPlatformModel model)
        {
            ctrlParam.Version = new Version
            {
                Label = "1",
                Info = new Info {Version = model.Profile.ControllerVersion},
                Schema = new Schema {Version = "1"}
            };

            ctrlParam.Machine = new machineType {Name = model.Profile.TargetDevice.DisplayName};
        }

        private static void CreateDefaultControllerNode(CtrlParam ctrlParam, Atoms.KinematicMachine.IDrive drive,
            IKinematicNodeWrapper kinematicNodeWrapper)
        {
            ctrlParam.DefaultController = new DefaultControllerType
            {
                PosGain = Convert.ToDouble(
                    kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                        "DefaultControllerPosGain").ParameterValue, CultureInfo.InvariantCulture),
                PosIntTime = Convert.ToDouble(
                    kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                        "DefaultControllerPosIntTime").ParameterValue, CultureInfo.InvariantCulture),
                VelGain = Convert.ToDouble(
                    kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                        "DefaultControllerVelGain").ParameterValue, CultureInfo.InvariantCulture),
                VelIntTime = Convert.ToDouble(
                    kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                        "DefaultControllerVelIntTime").ParameterValue, CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Converts the sub-parameters of the drive's CtrlParameter entry into ParameterType
        /// elements. Per-parameter attributes are optional here, whereas the global parameters
        /// require all of theirs.
        /// </summary>
        private static void CreateParameterNode(CtrlParam ctrlParam, Atoms.KinematicMachine.IDrive drive,
            IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameterTypesList = new List<ParameterType>();
            var ctrlParamMada =
                kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData, "CtrlParameter");

            foreach (var ctrlSubParameter in ctrlParamMada.SubParameters)
            {
                var parameter = new ParameterType();
                var parameterSetList = new List<ParameterSet>();
                parameter.Name = ctrlSubParameter.ParameterName;

                // Attributes are matched by exact name, and names not listed below are ignored. If
                // a scalar attribute repeats, the last one wins. For example, the sub-parameters
                // Index "3", MinValue "0.5" and PTP "1.2" give Index 3, MinValue 0.5 and one set
                // entry PTP = 1.2.
                foreach (var parameterAttribute in ctrlSubParameter.SubParameters)
                {
                    if (parameterAttribute.ParameterName == "Index")
                        parameter.Index = Convert.ToUInt32(parameterAttribute.ParameterValue,
                            CultureInfo.InvariantCulture);

                    if (parameterAttribute.ParameterName == "MinValue")
                        parameter.MinValue = Convert.ToDouble(parameterAttribute.ParameterValue,
                            CultureInfo.InvariantCulture);

                    if (parameterAttribute.ParameterName == "MaxValue")
                        parameter.MaxValue = Convert.ToDouble(parameterAttribute.ParameterValue,
                            CultureInfo.InvariantCulture);

                    // Enum.Parse with this overload is case-sensitive and throws ArgumentException
                    // for a name that EvalBoundaryType does not define.
                    if (parameterAttribute.ParameterName == "EvalBoundary")
                        parameter.EvalBoundary = (EvalBoundaryType) Enum.Parse(typeof(EvalBoundaryType),
                            parameterAttribute.ParameterValue.ToString());

                    if (parameterAttribute.ParameterName == "Access")
                        parameter.Access = parameterAttribute.ParameterValue.ToString();

                    // The attribute name itself becomes the ParameterSetName, so PTP and CP each
                    // add one set entry. If both are present, the entries keep the order in which
                    // their attributes appear.
                    if (parameterAttribute.ParameterName == "PTP" || parameterAttribute.ParameterName == "CP")
                    {
                        var parameterSet = new ParameterSet
                        {
                            Name = (ParameterSetName) Enum.Parse(typeof(ParameterSetName),
                                parameterAttribute.ParameterName),
                            Value = Convert.ToDouble(parameterAttribute.ParameterValue,
                                CultureInfo.InvariantCulture)
                        };

                        parameterSetList.Add(parameterSet);
                    }
                }

                // Set is assigned only when at least one PTP or CP entry exists; otherwise it
                // keeps its default value rather than becoming an empty array.
                if (parameterSetList.Count > 0) parameter.Set = parameterSetList.ToArray();

                parameterTypesList.Add(parameter);
            }

            // The same rule applies here: with no sub-parameters, ctrlParam.Parameter stays at its
            // default instead of an empty array.
            if (parameterTypesList.Count > 0) ctrlParam.Parameter = parameterTypesList.ToArray();
        }

        /// <summary>
        /// Converts each sub-parameter of the drive's CtrlGlobalParameters entry into a
        /// GlobalParameterType. Every global parameter must carry Index, MinValue, MaxValue,
        /// EvalBoundary and Access, because each lookup is used directly.
        /// </summary>
        private static void CreateGlobalParameterNodes(CtrlParam ctrlParam, Atoms.KinematicMachine.IDrive drive,
            IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var globalParamsTypeList = new List<GlobalParameterType>();
            var machineParamsMada =
                kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(drive.MachineData,
                    "CtrlGlobalParameters");

            foreach (var globalParamsMada in machineParamsMada.SubParameters)
            {
                // Value, MinValue and MaxValue are copied as strings via ToString and are not
                // parsed, unlike the doubles used in CreateParameterNode. Only Index is converted,
                // to an unsigned integer.
                var globalParamType = new GlobalParameterType
                {
                    Name = globalParamsMada.ParameterName,
                    Value = globalParamsMada.ParameterValue.ToString(),
                    Index = Convert.ToUInt32(
                        kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(globalParamsMada.SubParameters,
                                "Index")
                            .ParameterValue, CultureInfo.InvariantCulture),
                    MinValue = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(
                        globalParamsMada.SubParameters,
                        "MinValue").ParameterValue.ToString(),
                    MaxValue = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(
                        globalParamsMada.SubParameters,
                        "MaxValue").ParameterValue.ToString(),
                    EvalBoundary =
                        (EvalBoundaryType) Enum.Parse(typeof(EvalBoundaryType),
                            kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(globalParamsMada.SubParameters,
                                "EvalBoundary").ParameterValue.ToString()),
                    Access = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(globalParamsMada.SubParameters,
                        "Access").ParameterValue.ToString()
                };

                globalParamsTypeList.Add(globalParamType);
            }

            // GlobalParameter is left at its default when CtrlGlobalParameters has no
            // sub-parameters.
            if (globalParamsTypeList.Count > 0) ctrlParam.GlobalParameter = globalParamsTypeList.ToArray();
        }

        private static void CreateControllerNode(CtrlParam ctrlParam, Atoms.KinematicMachine.IKinematicNode node,
            IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // ID starts at 0 and is then overwritten. If the lookup or the conversion below
            // throws, Controller has already been assigned with ID 0.
            ctrlParam.Controller = new CtrlParamController {ID = 0};
            var controllerMada =
                kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(node.Joint.MachineData, "Controller");

            // Convert.ToUInt32 throws OverflowException for values outside the unsigned range; for
            // example, "-1" is rejected rather than wrapped.
            ctrlParam.Controller.ID = Convert.ToUInt32(
                kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(controllerMada.SubParameters, "ID")
                    .ParameterValue
                , CultureInfo.InvariantCulture);
        }
    }
}
