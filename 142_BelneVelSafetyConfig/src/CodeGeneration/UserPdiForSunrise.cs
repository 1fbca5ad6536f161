using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CodeGeneration;
using BelneVel.SafetyBusconfigService.Infrastructure.DataMapper;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Common.UserPdiSaf;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Create / write USERPDI.SAF for Sunrise.
    /// </summary>
    public class UserPdiForSunrise
    {
        #region constants
        /// <summary>
        /// Path for user bus configuration on KRC.
        /// </summary>
        private const string UserBusConfigPath = "Config:\\User";

        /// <summary>
        /// Directory containing safety parameter configuration description files.
        /// </summary>
        private readonly string busDescriptionFileDirectory;

        /// <summary>
        /// Synchronized at the start of every CreateUserPdi call, before the firmware version is
        /// read or any bus configuration is loaded.
        /// </summary>
        private readonly IBusSynchronization busSynchronization;

        private readonly IDeviceDescriptionRepository deviceDescriptionRepository;

        #endregion
        #region fields

        /// <summary>
        /// These three fields are overwritten by every CreateUserPdi call. GetBusConfig reads them,
        /// because it runs as a callback with no other access to the call's arguments.
        /// </summary>
        private IList<IBuildResult> buildResults;

        private IDeviceController deviceController;

        private Version firmwareVersion;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UserPdiForSunrise"/> class.
        /// </summary>
        /// <param name="deviceDescriptionRepository">Repository for device definitions. Must not be <c>null</c>.</param>
        /// <param name="busDescriptionFileDirectory">Name of the temporary directory for SafeOperation description files to copy. Must not be <c>null</c> or empty.</param>
        /// <param name="busSynchronization">The synchronization of bus configuration with serialnumber cabinet.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "All needed functions are not overridden.")]
        public UserPdiForSunrise(IDeviceDescriptionRepository deviceDescriptionRepository, string busDescriptionFileDirectory, IBusSynchronization busSynchronization)
        {
            // The null checks come before the empty check, so a null directory raises
            // ArgumentNullException and never reaches the Length test below.
            if (deviceDescriptionRepository == null)
            {
                throw new ArgumentNullException("deviceDescriptionRepository");
            }
            if (busDescriptionFileDirectory == null)
            {
                throw new ArgumentNullException("busDescriptionFileDirectory");
            }
            if (busSynchronization == null)
            {
                throw new ArgumentNullException("busSynchronization");
            }
            if (busDescriptionFileDirectory.Length == 0)
            {
                throw new ArgumentException("The string for 'busDescriptionFileDirectory' is empty.");
            }

            this.deviceDescriptionRepository = deviceDescriptionRepository;
            this.busDescriptionFileDirectory = busDescriptionFileDirectory;
            this.busSynchronization = busSynchronization;
        }

        #region public methods

        /// <summary>
        /// Create USERPDI.SAF.
        /// </summary>
        /// <param name="controller">Controller the safety configuration belongs to. Must not be <c>null</c>.</param>
        /// <param name="previousBuildResults">The build results of already executed generation tasks. Must not be <c>null</c>.</param>
        /// <param name="outputDirectory">The directory where generated files have to be stored. Must not be <c>null</c>.</param>
        public void CreateUserPdi(IDeviceController controller, IList<IBuildResult> previousBuildResults, string outputDirectory)
        {
            // Runs before anything else in this method, so the bus configuration loaded below sees
            // the synchronized state.
            this.busSynchronization.Synchronize();

            // The firmware string must parse as a Version, otherwise this throws. For example,
            // "8.2" gives Major 8, Minor 2, while a single component like "8" is rejected.
            this.firmwareVersion = new Version(controller.FirmwareVersion);

            var busMediator = new BusDescriptionMediator(
                new SafetyBusDescriptionProvider(this.busDescriptionFileDirectory, this.firmwareVersion),
                this.deviceDescriptionRepository,
                controller);

            // These must be set before LoadUserBusConfiguration, because that call invokes
            // GetBusConfig, which reads them.
            this.buildResults = previousBuildResults;
            this.deviceController = controller;

            var busConfig = busMediator.LoadUserBusConfiguration(this.GetBusConfig);

            // FileMode.Create replaces any USERPDI.SAF already in the output directory.
            using (var pdiOutput = new FileStream(Path.Combine(outputDirectory, "USERPDI.SAF"), FileMode.Create, FileAccess.Write))
            {
                BusPdiGenerator.Write(pdiOutput, busConfig, this.firmwareVersion);
            }
        }

        #endregion
        #region private methods

        /// <summary>
        /// Gets the file path in normalized form.
        /// </summary>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <param name="fileNameOrBusDriverName">Name of the file or bus driver.</param>
        /// <returns>File path</returns>
        private static string GetNormalizedFilePathForControllerVersion(Version firmwareVersion, string fileNameOrBusDriverName)
        {
            // Firmware 8.2.x maps to Config:\User\Cabinet\<name>. Every other version, e.g. 8.3.0
            // or 8.1.5, maps to Config:\User\Common\<name>.
            string folderName = firmwareVersion.Major == 8 && firmwareVersion.Minor == 2 ? "Cabinet" : "Common";

            return SafetyConfigAction.NormalizePath(
                Path.Combine(UserBusConfigPath, folderName, fileNameOrBusDriverName));
        }

        /// <summary>
        /// Gets the bus configuration for an EtherCAT device.
        /// </summary>
        /// <param name="sharedMemoryName">Name of the shared memory. Can be <c>null</c>.</param>
        /// <param name="busDriverName">Name of the bus driver.</param>
        /// <param name="fileNameOrBusDriverName">File System Path to the bus configuration.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Try to catch all occurring exceptions. But trace them if any.")]
        private ReadOnlyCollection<BusConfigDeviceData> GetBusConfig(string sharedMemoryName, string busDriverName, string fileNameOrBusDriverName)
        {
            // Every "Model:" entry yields null here, EtherNet/IP included; only the trace text
            // differs. The constant is compared against the upper-cased driver part, so it only
            // matches if written in upper case.
            if (fileNameOrBusDriverName.StartsWith("Model:"))
            {
                var split = fileNameOrBusDriverName.Split(':');
                if (split[1].ToUpperInvariant() != SafetyConfigConstants.BusDriverNameEtherNetIp)
                {
                    SCHelpers.TraceVerbose("Unknown bus configuration: " + busDriverName + " for the 'Model:' prefix!");
                }
                else
                {
                    SCHelpers.TraceVerbose("EthernetIP is not supported by sunrise.");    
                }
                
                return null;
            }
            // PROFINET data comes from the controller model, not from a generated file.
            if (busDriverName == SafetyConfigConstants.BusDriverNameProfinet)
            {
                return BusConfigReader.GetProfinetKrcDevice(new ProfiSafeDeviceConfigurationMapper().Map(this.deviceController));
            }

            // Only build results whose normalized action parameter equals the expected controller
            // path are read. Only parsing errors are caught and traced, and the search then
            // continues with the remaining results.
            foreach (var buildResult in this.buildResults)
            {
                var deploymentDescription = buildResult.DeploymentDescription;
                if (deploymentDescription != null
                    && deploymentDescription.ActionParameter != null
                    && GetNormalizedFilePathForControllerVersion(this.firmwareVersion, fileNameOrBusDriverName) == SafetyConfigAction.NormalizePath(deploymentDescription.ActionParameter))
                {
                    using (var fileStream = new FileStream(
                        buildResult.TargetPath,
                        FileMode.Open,
                        FileAccess.Read))
                    {
                        try
                        {
                            return BusConfigReader.GetEtherCatBusConfigDevices(fileStream);
                        }
                        catch (Exception e)
                        {
                            SCHelpers.Trace.WriteException(e, true);
                        }
                    }
                }
            }

            // Null when no build result matches or every matching file failed to parse.
            return null;
        }

        #endregion
    }
}
