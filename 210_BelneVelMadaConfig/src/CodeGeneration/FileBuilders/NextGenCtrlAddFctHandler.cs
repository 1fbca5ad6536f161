/*
 * Generates the controller add-on function files for every joint of the given drive channels.
 * DoPreBuildActions collects each joint's "AddFctFiles" parameter group into a dictionary keyed by
 * joint wrapper, and Build reads that dictionary twice. The first pass writes one
 * additional-functions file per joint that lists its referenced control files. The second pass
 * writes one control parameter file per referenced parameter, and an existing file is saved back
 * as read. DoPreBuildActions must run before Build, because Build only sees the joints stored in
 * the dictionary.
 */
namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    using Atoms.Device;
    using Atoms.KinematicMachine;
    using CodeGeneration.ExternalAxisModel;
    using CodeGeneration.Factories;
    using CodeGeneration.Interfaces;
    using CodeGeneration.PlausibilityCheck;
    using FileHelper;
    using FileModel.NGCtrl;
    using FileModel.NGCtrlAdditionalFunctions;
    using FileModel.NGCtrlUser;
    using System;
    using System.Collections.Generic;
    using BelneVel.CodeGeneration;
    using Version = FileHelper.Version;
    using CtrlParam = FileModel.NGCtrlUser.CtrlParam;

    /// <summary>
    /// Handler for the "NextGenCtrlAddFct.xml" file building
    /// </summary>
    public class NextGenCtrlAddFctHandler : XmlFileBuilder
    {
        /// <summary>
        /// Group name passed to GetMadaParameterGroup. Each of its parameters holds a file name as
        /// a string value.
        /// </summary>
        internal const string AddFctFileGroup = "AddFctFiles";

        private readonly IEnumerable<DriveChannel> axisGroups;

        /// <summary>
        /// Filled by DoPreBuildActions and read by both build passes. Every visited joint gets an
        /// entry, possibly an empty list. Because Dictionary.Add is used, a joint wrapper met twice
        /// across the drive channels throws ArgumentException.
        /// </summary>
        private readonly Dictionary<IKinematicNodeWrapper, List<IMadaParameter>> additionalFctFiles = new Dictionary<IKinematicNodeWrapper, List<IMadaParameter>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="NextGenCtrlAddFctHandler" /> class
        /// </summary>
        /// <param name="deviceController">The device controller</param>
        /// <param name="serviceProvider">The service provider</param>
        /// <param name="externalFileProvider">The file provider for reading and writing the model</param>
        /// <param name="axisGroups">The axis groups to generate the xml file from</param>
        public NextGenCtrlAddFctHandler(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisGroups)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisGroups = axisGroups;
            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        /// <summary>
        /// Checks the plausibility of the XMLFileBuilder
        /// </summary>
        /// <returns>The plausibility of the XMLFileBuilder is OK</returns>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            // No checks are made here, so the result is always empty.
            return new PlausibilityCheckResult();
        }

        /// <summary>
        /// Creates and saves the external xml file
        /// </summary>
        /// <param name="model">The model to get the data from</param>
        public override void Build(BelneVel.CodeGeneration.IPlatformModel model)
        {
            // Both passes append to this one list, which is handed to the model once at the end.
            // The per-joint list files are added before the parameter files they reference.
            var createdBuildResults = new List<IBuildResult>();
            this.CreateCtrlAddFctFiles(model, createdBuildResults);
            this.CreateAdditionalFunctionsFile(model, createdBuildResults);

            model.AddBuildResults(createdBuildResults);
        }

        /// <summary>
        /// Does the pre build action
        /// </summary>
        /// <param name="model">The model to build</param>
        public override void DoPreBuildActions(BelneVel.CodeGeneration.IPlatformModel model)
        {
            // Without the reset, a second pre-build run would call Add for the same joints again
            // and throw on the duplicate keys.
            this.additionalFctFiles.Clear();
            foreach (DriveChannel driveChannel in this.axisGroups)
            {
                foreach (IKinematicNodeWrapper joint in driveChannel)
                {
					// if these parameters are in a present NGCtrAdd8Fct.xml we currently ignore them, since
					// they will be overwritten with the new generation.
					var parameters = new List<IMadaParameter> (joint.MadaParameterProvider.GetMadaParameterGroup (joint.KinematicNode.Joint
						.MachineData, AddFctFileGroup));
                    // Either branch adds an entry. A joint with no parameters still gets an
                    // additional-functions file whose control file array is empty, and it gets no
                    // parameter files.
                    if (parameters.Count <= 0)
                    {
                        this.additionalFctFiles.Add(joint, new List<IMadaParameter>());
                    }
                    else
                    {
                        this.additionalFctFiles.Add(joint, parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Header for the per-joint additional-functions file: label "1", schema version "1", and
        /// the controller version from the platform profile.
        /// </summary>
        private static void CreateHeader(AdditionalFunctions additionalFuctions, BelneVel.CodeGeneration.IPlatformModel model)
        {
            additionalFuctions.Version = new Version
            {
                Label = "1",
                Info = new Info
                {
                    Version = model.Profile.ControllerVersion
                },
                Schema = new Schema
                {
                    Version = "1"
                }
            };
        }

        /// <summary>
        /// Same as CreateHeader, except the label is an empty string. Used only for newly created
        /// parameter files.
        /// </summary>
        private static void CreateAddFuncFileHeader(CtrlParam addFuncFile, BelneVel.CodeGeneration.IPlatformModel model)
        {
            addFuncFile.Version = new Version
            {
                Label = string.Empty,
                Info = new Info { Version = model.Profile.ControllerVersion },
                Schema = new Schema { Version = "1" }
            };
        }

		/// <summary>
		/// Each sub-parameter of the file parameter is a candidate global. It is only taken when
		/// its own "IsGlobal" sub-parameter exists and its value is true. The attributes are read
		/// from sibling sub-parameters by name. For example, Index "3" becomes 3u, and EvalBoundary
		/// must match an EvalBoundaryType member name exactly. Enum.Parse and uint.Parse throw on
		/// any other text, and uint.Parse also rejects negative numbers.
		/// </summary>
		private static void CreateGlobalParameters(CtrlParam addFuncFile, IKinematicNodeWrapper kinematicNodeWrapper, IMadaParameter madaParameter)
        {
            var globalParameters = new List<GlobalParameterType>();

            foreach (var glParam in madaParameter.SubParameters)
            {
                var isGlobal = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(glParam.SubParameters, "IsGlobal");
                if (isGlobal != null && (bool)isGlobal.ParameterValue)
                {
                    var globalParameter = new GlobalParameterType
                    {
                        Value = (string)glParam.ParameterValue,
                        Access = (string)kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(glParam.SubParameters, "Access").ParameterValue,
                        Type = (string)kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(glParam.SubParameters, "Type").ParameterValue,
                        EvalBoundary = (EvalBoundaryType)Enum.Parse(typeof(EvalBoundaryType), (string)kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(glParam.SubParameters, "EvalBoundary").ParameterValue),
                        Index = uint.Parse((string)kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(glParam.SubParameters, "Index").ParameterValue),
                        MaxValue = (string)kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(glParam.SubParameters, "MaxValue").ParameterValue,
                        MinValue = (string)kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(glParam.SubParameters, "MinValue").ParameterValue,
                        Name = glParam.ParameterName
                    };

                    globalParameters.Add(globalParameter);
                }
            }

            // The array is assigned even when no parameter qualifies, so GlobalParameter ends up
            // empty rather than unset.
            addFuncFile.GlobalParameter = globalParameters.ToArray();
        }

		/// <summary>
		/// Adds one entry per parameter, in parameter order. Each file name is a relative path
		/// built from the joint's axis index and the parameter's string value, and each entry is
		/// marked active. The node replaces any previous AdditionalCtrlFiles value on the model.
		/// </summary>
		private void CreateAdditionalCtrlFilesNode (
			AdditionalFunctions additionalFuctions,
			IKinematicNodeWrapper kinematicNodeWrapper,
			IEnumerable<IMadaParameter> madaParameters)
        {
            var additionalCtrlFilesNode = new AdditionalCtrlFilesType();
            var additionalCtrlFiles = new List<AdditionalCtrlFileType>();
            foreach (var parameter in madaParameters)
            {
				var ct = new AdditionalCtrlFileType
				{
					FileName = FilePathProvider.GetRelativeAddFuncFilePath (kinematicNodeWrapper.AxisIndex,
						(string)parameter.ParameterValue),
					isActive = true
				};

                additionalCtrlFiles.Add(ct);
            }
            additionalCtrlFilesNode.AdditionalCtrlFile = additionalCtrlFiles.ToArray();
            additionalFuctions.AdditionalCtrlFiles = additionalCtrlFilesNode;
        }

        /// <summary>
        /// Visits the same joint and parameter pairs that CreateAdditionalCtrlFilesNode listed.
        /// Both use the axis index and the parameter value, so each listed entry gets a matching
        /// file. A parameter value that is not a string makes the cast throw InvalidCastException.
        /// </summary>
        private void CreateAdditionalFunctionsFile(BelneVel.CodeGeneration.IPlatformModel model, List<IBuildResult> results)
        {
            foreach (KeyValuePair<IKinematicNodeWrapper, List<IMadaParameter>> listCtrlAdditionalFunctions in this.additionalFctFiles)
            {
                var kinematicNodeWrapper = listCtrlAdditionalFunctions.Key;
                foreach (IMadaParameter parameters in listCtrlAdditionalFunctions.Value)
                {
					var filePath = this.FilePathProvider.GetAdditionalFunctionFilePath (kinematicNodeWrapper.AxisIndex,
						(string)parameters.ParameterValue);
                    // An existing file is read and written back without being regenerated. Its
                    // stored global parameters therefore survive a rebuild.
                    if (this.ExternalFileProvider.FileExists(filePath))
                    {
                        var oldModelClass = this.ExternalFileProvider.ReadExternalFile<CtrlParam>(filePath);
                        results.Add(this.ExternalFileProvider.SaveToNewExternalFile(
                            oldModelClass, filePath, ExternalFileAdditionType.CreateIfNotExists));
                    }
                    else
                    {
                        // Only files that do not exist yet are filled from the current parameter
                        // data: a header plus the global parameters.
                        var modelClass = new CtrlParam();
                        CreateAddFuncFileHeader(modelClass, model);
						CreateGlobalParameters (modelClass, kinematicNodeWrapper, parameters);
                        results.Add(this.ExternalFileProvider.SaveToNewExternalFile(
                            modelClass, filePath, ExternalFileAdditionType.CreateIfNotExists));
                    }
                }
            }
        }

        /// <summary>
        /// Writes one AdditionalFunctions document per dictionary entry, at a path derived only
        /// from the joint's axis index. Two joints with the same axis index would therefore target
        /// the same path.
        /// </summary>
        private void CreateCtrlAddFctFiles(BelneVel.CodeGeneration.IPlatformModel model, List<IBuildResult> results)
        {
            foreach (KeyValuePair<IKinematicNodeWrapper, List<IMadaParameter>> listCtrlAdditionalFunctions in this.additionalFctFiles)
            {
                var kinematicNodeWrapper = listCtrlAdditionalFunctions.Key;
                var parameters = listCtrlAdditionalFunctions.Value;
                var modelClass = new AdditionalFunctions();
                CreateHeader(modelClass, model);
                this.CreateAdditionalCtrlFilesNode(modelClass, kinematicNodeWrapper, parameters);

                results.Add(this.ExternalFileProvider.SaveToNewExternalFile(
                        modelClass,
						this.FilePathProvider.GetCtrAddFuncFilePath (kinematicNodeWrapper.AxisIndex)));
            }
        }
    }
}
