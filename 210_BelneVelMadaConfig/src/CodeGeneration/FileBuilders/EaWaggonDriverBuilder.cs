/*
 * Adds a prebuilt EA waggon driver configuration to the build output by copying one of four XML
 * files stored below the application's base directory. The file is chosen from the robot type and
 * from whether the builder received any drive channels, simulated ones included. Six-axis robots
 * get no file, and any other unhandled robot type throws. The file is copied to a temporary file
 * and registered with a manifest aimed at the EA waggon driver config path, replacing any existing
 * file. The pre-build and plausibility steps do nothing.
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
    /// Represents the builder for the EA waggon driver configuration
    /// </summary>
    public class EaWaggonDriverBuilder : IFileBuilder
    {
        #region Constants

        private const string PathToWaggonDriver = @"Config\User\Common\Mada\";
        private const string FourAxPAwExtAx = @"WaggonDriverConfigurations\4Ax_PA_mit_ZA\";
        private const string FourAxPAwoExtAx = @"WaggonDriverConfigurations\4Ax_PA_ohne_ZA\";
        private const string FiveAxPAwExtAx = @"WaggonDriverConfigurations\5Ax_PA_mit_ZA\";
        private const string FiveAxPAwoExtAx = @"WaggonDriverConfigurations\5Ax_PA_ohne_ZA\";
        private const string EaWaggonDriver = @"EAWaggonDriverConfig.xml";

        #endregion

        #region Fields

        /// <summary>
        /// Copied at construction, so later changes to the source sequence have no effect; only its
        /// count is read.
        /// </summary>
        private readonly List<DriveChannel> axisGroups;
        private readonly IKinematicMachineInformationProvider robotInformationProvider;
        private readonly IFilePathProvider filePathProvider;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EaWaggonDriverBuilder"/> class.
        /// </summary>
        /// <param name="robotInformationProvider">The robot information provider</param>
        /// <param name="axisGroups">The axis groups</param>
        /// <param name="serviceProvider">The service provider</param>
        public EaWaggonDriverBuilder(IKinematicMachineInformationProvider robotInformationProvider, IEnumerable<DriveChannel> axisGroups, IServiceProvider serviceProvider)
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
            // Every channel counts, including simulated ones, so a single channel is enough to
            // select the mit_ZA folder.
            var externalAxesPresent = this.axisGroups.Count > 0;

            // The path is built as base directory, robot folder, PathToWaggonDriver, then file
            // name, which relies on BaseDirectory ending in a separator. For example, a five-axis
            // PA robot with no channels gives
            // <base>WaggonDriverConfigurations\5Ax_PA_ohne_ZA\Config\User\Common\Mada\EAWaggonDriverConfig.xml.
            StringBuilder filePath = new StringBuilder(AppDomain.CurrentDomain.BaseDirectory);

            switch (this.robotInformationProvider.RobotType)
            {
                // Returns before any build result is added, so six-axis robots get no EA waggon
                // driver file.
                case RobotTypeEnum.SixAxes:
                    // nothing to do with IR 6xx
                    return;
                case RobotTypeEnum.FourAxesPa:
                    filePath.Append(externalAxesPresent ? FourAxPAwExtAx : FourAxPAwoExtAx);
                    break;
                case RobotTypeEnum.FiveAxesPa:
                    filePath.Append(externalAxesPresent ? FiveAxPAwExtAx : FiveAxPAwoExtAx);
                    break;
                default:
                    // Any robot type other than the three handled throws here, before any file is
                    // accessed.
                    throw new ArgumentOutOfRangeException();
            }

            filePath.Append(PathToWaggonDriver);
            filePath.Append(EaWaggonDriver);
            string sourceFileName = filePath.ToString();

            if (!File.Exists(sourceFileName))
            {
                // The exception message does not include the path that was checked.
                throw new InvalidOperationException("WaggonDriverFileNotFound");
            }

            // GetTempFileName creates an empty file, so the copy must be allowed to overwrite it.
            string tempFileName = Path.GetTempFileName();
            File.Copy(sourceFileName, tempFileName, true);

            // The target path comes from ConfigFiles.EaWaggonDriver, and AddOrOverwrite lets the
            // copy replace a file already there.
            var manifest = new ExternalFileManifest
            {
                ElementType = "Config",
                ActionParameter = this.filePathProvider.GetPath(ConfigFiles.EaWaggonDriver),
                AdditionType = ExternalFileAdditionType.AddOrOverwrite
            };
            // The build result names the temporary copy, and the model receives it together with
            // the manifest.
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
