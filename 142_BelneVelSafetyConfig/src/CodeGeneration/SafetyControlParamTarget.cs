using System;
using Syritia.Components;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Builds SCTLPARA.SAF, the binary safety control parameters of the target controller, from
    /// the safety view model of its project and the controller's machine data.
    /// </summary>
    internal class SafetyControlParamTarget : SafetyTarget
    {
        private const string ParameterFileName = "SCTLPARA.SAF";
        private readonly ISafetyConfigBaseVM viewModel;

        /// <param name="viewModel">The view model of an open safety project, or null to create one for the target controller.</param>
        public SafetyControlParamTarget(ICommonResourceService2 commonResourceService, ISafetyConfigBaseVM viewModel,
            IDataModelFactory dataModelFactory, ISafetyApplicationEnvironment safetyApplicationEnvironment)
        {
            this.viewModel = viewModel;
            this.DataModelFactory = dataModelFactory ?? throw new ArgumentNullException(nameof(dataModelFactory));
            this.SafetyApplicationEnvironment = safetyApplicationEnvironment;
        }

        protected IDataModelFactory DataModelFactory { get; }

        protected ISafetyApplicationEnvironment SafetyApplicationEnvironment { get; }

        public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            using (SCHelpers.CreateBracket("Build SCTLPARA.SAF (SafetyControlParamTarget)"))
            {
                string path = CreateUniqueFilePath(outputDirectory, ParameterFileName);
                ISafetyConfigBaseVM safetyViewModel = this.viewModel ?? this.CreateViewModel(model.Profile.TargetDevice);
                this.PrepareAndExecuteParameterExport(model, path, safetyViewModel);

                return new BuildResult(true, path, CreateSafetyPackageElementManifest(DefaultSafetyPath + ParameterFileName));
            }
        }

        protected virtual ISafetyConfigBaseVM CreateViewModel(IDeviceController deviceController)
        {
            return this.DataModelFactory.CreateViewModel(deviceController);
        }

        /// <summary>
        /// Writes the parameter file with the machine data of the controller's installation.
        /// </summary>
        protected virtual void PrepareAndExecuteParameterExport(IPlatformModel platformModel, string targetPath, ISafetyConfigBaseVM viewModel)
        {
            string dataDirectory = this.SafetyApplicationEnvironment?.KrcR1MadaDirectory;
            string configDirectory = this.SafetyApplicationEnvironment?.ConfigDirectory;
            viewModel.ExportBinaryParameterFile(targetPath, dataDirectory, configDirectory);
        }
    }
}
