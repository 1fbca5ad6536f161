/*
 * Adds a prebuilt CFCore waggon driver configuration to the build output by copying one of four
 * XML files stored below the application's base directory. The file is chosen from the robot type
 * and from whether any drive channels were passed in. Six-axis robots get no file, and any other
 * unhandled robot type throws. The file is copied to a temporary file, and a manifest tells the
 * model to place it at the CFCore waggon driver config path, replacing any existing file. The
 * pre-build and plausibility steps do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Represents the builder for the CFCore waggon driver configuration
    /// </summary>
    public class CfCoreWaggonDriverBuilder : IFileBuilder
    {
        #region Constants

        private const string PathToWaggonDriver = @"Config\User\Common\Mada\";
        private const string FourAxPAwExtAx = @"WaggonDriverConfigurations\4Ax_PA_mit_ZA\";
        private const string FourAxPAwoExtAx = @"WaggonDriverConfigurations\4Ax_PA_ohne_ZA\";
        private const string FiveAxPAwExtAx = @"WaggonDriverConfigurations\5Ax_PA_mit_ZA\";
        private const string FiveAxPAwoExtAx = @"WaggonDriverConfigurations\5Ax_PA_ohne_ZA\";
        private const string CfCoreWaggonDriver = @"CFCoreWaggonDriverConfig.xml";

        #endregion

        #region Fields

        /// <summary>
        /// A copy of the channels taken at construction; only its count is read, to choose between
        /// the two folder variants for each robot type.
        /// </summary>
        private readonly List<DriveChannel> axisGroups;
        private readonly IFilePathProvider filePathProvider;
        private readonly IKinematicMachineInformationProvider robotInformationProvider;
        /// <summary>
        /// Both this field and sourceFileName are written by Build and are only read within the
        /// same call.
        /// </summary>
        private bool externalAxesPresent;
        private string sourceFileName;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CfCoreWaggonDriverBuilder"/> class.
        /// </summary>
        /// <param name="robotInformationProvider">The robot information provider</param>
        /// <param name="axisGroups">The axis groups</param>
        /// <param name="serviceProvider">The service provider</param>
        public CfCoreWaggonDriverBuilder(IKinematicMachineInformationProvider robotInformationProvider, IEnumerable<DriveChannel> axisGroups, IServiceProvider serviceProvider)
        {
            this.robotInformationProvider = robotInformationProvider;

            // Get the services
            var factory = (IFilePathProviderFactory)serviceProvider.GetService(typeof(IFilePathProviderFactory));

            // The service provider must supply an IFilePathProviderFactory, because the cast
            // otherwise yields null and this call fails.
            this.filePathProvider = factory.GetFilePathProvider(Factories.FilePathProviderTypes.Default);

            this.axisGroups = new List<DriveChannel>(axisGroups);
        }

        /// <summary>
        /// Builds the specified model.
        /// </summary>
        /// <param name="model">The Model</param>
        public void Build(IPlatformModel model)
        {
            this.externalAxesPresent = axisGroups.Count > 0;

            // The path is built as base directory, robot folder, PathToWaggonDriver, then file
            // name, which relies on BaseDirectory ending in a separator. For example, a four-axis
            // PA robot with one channel gives
            // <base>WaggonDriverConfigurations\4Ax_PA_mit_ZA\Config\User\Common\Mada\CFCoreWaggonDriverConfig.xml.
            StringBuilder filePath = new StringBuilder(AppDomain.CurrentDomain.BaseDirectory);

            switch (this.robotInformationProvider.RobotType)
            {
                // Returns before any build result is added, so six-axis robots get no waggon
                // driver file.
                case RobotTypeEnum.SixAxes:
                    // nothing to do with IR 6xx
                    return;
                case RobotTypeEnum.FourAxesPa:
                    filePath.Append(this.externalAxesPresent ? FourAxPAwExtAx : FourAxPAwoExtAx);
                    break;
                case RobotTypeEnum.FiveAxesPa:
                    filePath.Append(this.externalAxesPresent ? FiveAxPAwExtAx : FiveAxPAwoExtAx);
                    break;
                default:
                    // Any robot type other than the three handled throws here, before any file is
                    // accessed.
                    throw new ArgumentOutOfRangeException();
            }

            filePath.Append(PathToWaggonDriver);
            filePath.Append(CfCoreWaggonDriver);
            sourceFileName = filePath.ToString();

            if (!File.Exists(sourceFileName))
            {
                // The exception message does not include the path that was checked.
                throw new InvalidOperationException("WaggonDriverFileNotFound");
            }

            // GetTempFileName creates an empty file, so the copy has to overwrite it.
            string tempFileName = Path.GetTempFileName();
            File.Copy(sourceFileName, tempFileName, true);

            var manifest = new ExternalFileManifest
            {
                ElementType = "Config",
                ActionParameter = this.filePathProvider.GetPath(ConfigFiles.CfCoreWaggonDriver),
                AdditionType = ExternalFileAdditionType.AddOrOverwrite
            };
            // The build result points at the temporary copy, while the manifest carries the target
            // path and the overwrite mode.
            var fileManifestEntries = new List<IBuildResult> { new BuildResult(true, tempFileName, manifest) };

            model.AddBuildResults(fileManifestEntries);
        }

        public void DoPreBuildActions(IPlatformModel model)
        {
            // Nothing to do here...
        }

        /// <summary>
        /// Checks the plausibility.
        /// </summary>
        /// <returns>
        /// An <see cref="IPlausibilityCheckResult"/> showing whether there are any plausibility errors will be returned.
        /// </returns>
        public IPlausibilityCheckResult CheckPlausibility()
        {
            // Nothing to check here...
            return new PlausibilityCheckResult();
        }
    }
}
