using System;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Use InRowShiftTarget to write the new motiondrv.ini into the controllers deploy folder.
    /// </summary>
    [ExcludeFromAutomaticTest]
    internal class MotionDriverIniFileTarget : SafetyTarget
    {
        /// <summary>
        /// Its SafeOperation flag decides whether brake tests are switched on.
        /// </summary>
        private readonly ICommonSafetyData commonSafetyData;

        private readonly IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionDriverIniFileTarget"/> class.
        /// </summary>
        /// <param name="objectStore"><see cref="IObjectStore"/> instance. Must not be <c>null</c>.</param>
        /// <param name="commonSafetyData">The data object that holds common safety parameters.</param>
        public MotionDriverIniFileTarget(IObjectStore objectStore, ICommonSafetyData commonSafetyData)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            if (commonSafetyData == null)
            {
                throw new ArgumentNullException("commonSafetyData");
            }

            this.objectStore = objectStore;
            this.commonSafetyData = commonSafetyData;
        }

        /// <summary>
        /// Executes the build.
        /// </summary>
        /// <param name="item">The item to build.</param>
        /// <param name="model">The model.</param>
        /// <param name="outputDirectory">The output directory.</param>
        /// <returns>The build result.</returns>
        public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
        {
            using (SCHelpers.CreateBracket("Build motiondrv.ini (MotionDriverIniFileTarget)"))
            {
                // Null when the controller has no archived motiondrv.ini.
                var motionDriver = FindMotionDriverInExternalFilesOfController(model.Profile.TargetDevice);
                var path = CreateUniqueFilePath(outputDirectory, RuntimeFileManager.MotionDrvIniFileName);

                // Without an archived file nothing is copied, but the brake test update and the
                // build result below still follow.
                if (motionDriver != null)
                {
                    ExtractArchiveFile(motionDriver, this.objectStore, path);
                }

                // Must follow the extraction, so the brake test setting is applied to the copied
                // file.
                this.UpdateBrakeTestSettingInMotionDriverFile(model.Profile.TargetDevice, path);
                
                // If IniFile DOES NOT exist -> create a dummy build result to avoid errors in code generation task.
                return new BuildResult(true, path, CreateMotionDriverManifest());
            }
        }

        /// <summary>
        /// Creates the motion driver manifest.
        /// </summary>
        private static ExternalFileManifest CreateMotionDriverManifest()
        {
            var manifest = CreateSafetyPackageElementManifest("Config:\\User\\Common\\MotionDrivers\\" + RuntimeFileManager.MotionDrvIniFileName);
            manifest.AdditionType |= ExternalFileAdditionType.Substitution;

            return manifest;
        }

        /// <summary>
        /// Extracts the archive file that is represented by the <paramref name="externalFile"/>.
        /// </summary>
        /// <param name="externalFile">The external file that represents the archive file to extract.</param>
        /// <param name="objectStore"><see cref="IObjectStore"/> instance. Must not be <c>null</c>.</param>
        /// <param name="targetPath">The target path where the archive file will be copied to.</param>
        private static void ExtractArchiveFile(IExternalFile externalFile, IObjectStore objectStore, string targetPath)
        {
            var internalFile = externalFile.GetArchiveFile(objectStore);
            internalFile.Copy(new FileInfo(targetPath), readOnly: false, overwrite: false);
        }

        /// <summary>
        /// Tries to find the motion driver settings in the controller's external files list.
        /// </summary>
        /// <param name="toSearch">Controller the external files are belong to. Must not be <c>null</c>.</param>
        /// <returns><see langword="IExternalFile"/> when found in the collection, otherwise <see langword="null"/>.</returns>
        /// <exception cref="ArgumentNullException">If one of the parameters is <c>null</c>.</exception>
        private static IExternalFile FindMotionDriverInExternalFilesOfController(IDeviceController toSearch)
        {
            // Takes the first external file whose archive path ends with this suffix, compared
            // case-insensitively. For example,
            // "...\CONFIG\USER\COMMON\MOTIONDRIVERS\MOTIONDRV.INI" matches.
            return toSearch.ExternalFiles.FirstOrDefault(
                e => e.ArchiveFolderPath.EndsWith(@"Config\User\Common\MotionDrivers\motiondrv.ini", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Missing data or a missing parameter counts as SafeOperation disabled.
        /// </summary>
        private static bool SafeOperationEnabled(ICommonSafetyData commonData)
        {
            return commonData != null &&
                   commonData.SafeOperationEnabled != null &&
                   commonData.SafeOperationEnabled.CurrentBoolValue;
        }

        /// <summary>
        /// Changes the bool value of yes/no of brake test settings in motiondrv.ini-file.
        /// </summary>
        /// <param name="targetDevice">The current target device.</param>
        /// <param name="pathToMotionDriverIni">The path to motion driver ini file.</param>
        private void UpdateBrakeTestSettingInMotionDriverFile(IDeviceController targetDevice, string pathToMotionDriverIni)
        {
            var mdHandler = new ViewModel.MotionDriverHandler(targetDevice, pathToMotionDriverIni, fileMustExist: false);
            // Brake tests are switched on if SafeOperation is enabled or the handler reports them
            // as forced, and off otherwise. IsBrakeTestForced is not evaluated when SafeOperation
            // is already enabled.
            if (SafeOperationEnabled(this.commonSafetyData) || mdHandler.IsBrakeTestForced())
            {
                mdHandler.EnableBrakeTests();
            }
            else
            {
                mdHandler.DisableBrakeTests();
            }
        }
    }
}
