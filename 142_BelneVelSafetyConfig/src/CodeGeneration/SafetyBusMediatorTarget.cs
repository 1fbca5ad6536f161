using System.Collections.ObjectModel;
using System.IO;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CodeGeneration;
using BelneVel.SafetyBusconfigService.Infrastructure.DataMapper;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.CoreUtil.Logging;
using System;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// A target specific for bus module configurations to be linked controller and cabinet.
    /// </summary>
    internal abstract class SafetyBusMediatorTarget : SafetyTarget
    {
        /// <summary>
        /// Compared with Equals, which is exact and case-sensitive, against the profile strategy.
        /// </summary>
        protected internal const string StrategyForInitialProjectSetup = "GetBusConfigFromLocalKrcFiles";

        /// <summary>
        /// Path for user bus configuration on KRC.
        /// </summary>
        private const string UserBusConfigPath = "Config:\\User";

        private IKrc4PrimaryControllerMatch krc4PrimaryControllerMatch;

        /// <summary>
        /// A default instance is created on first read; assigning null makes the next read create a
        /// new one.
        /// </summary>
        protected internal IKrc4PrimaryControllerMatch Krc4PrimaryControllerMatch
        {
            get
            {
                return this.krc4PrimaryControllerMatch ?? (this.krc4PrimaryControllerMatch = new Krc4PrimaryControllerMatch());
            }

            set
            {
                this.krc4PrimaryControllerMatch = value;
            }
        }

        /// <summary>
        /// Derived classes must set this before GetBusConfig runs, because that method dereferences
        /// it. Only this class can read it.
        /// </summary>
        protected IPlatformModel Model
        {
            private get;
            set;
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c>, then managed resourced are disposed as well.</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here without doing anything.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                this.Model = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the bus configuration for an EtherCAT device.
        /// </summary>
        /// <param name="sharedMemoryName">Name of the shared memory. Can be <c>null</c>.</param>
        /// <param name="busDriverName">Name of the bus driver.</param>
        /// <param name="fileNameOrBusDriverName">File System Path to the bus configuration.</param>
        protected ReadOnlyCollection<BusConfigDeviceData> GetBusConfig(string sharedMemoryName, string busDriverName, string fileNameOrBusDriverName)
        {
            // The checks run in this order: the "Model:" prefix, PROFINET, the EtherCAT-only
            // guard, the initial setup strategy, then the build results.
            var controller = this.Model.Profile.TargetDevice;

            // Unlike UserPdiForSunrise, EtherNet/IP is read here from the controller's field bus
            // nodes, and any other "Model:" name throws.
            if (fileNameOrBusDriverName.StartsWith("Model:"))
            {
                var split = fileNameOrBusDriverName.Split(':');
                if (split[1].ToUpperInvariant() != SafetyConfigConstants.BusDriverNameEtherNetIp)
                {
                    throw new ArgumentException("Unknown bus configuration: " + busDriverName);
                }

                return BusConfigReader.GetEthernetIpBusConfigDevices(controller.FieldBusNodes);
            }
            if (busDriverName == SafetyConfigConstants.BusDriverNameProfinet)
            {
                return BusConfigReader.GetProfinetKrcDevice(new ProfiSafeDeviceConfigurationMapper().Map(controller));
            }

            // Past this point only EtherCAT is accepted.
            if (busDriverName != SafetyConfigConstants.BusDriverNameEtherCat)
            {
                throw new ArgumentException("Unknown bus configuration: " + busDriverName + "!");
            }

            if (this.Model.Profile.Strategy != null && this.Model.Profile.Strategy.Equals(StrategyForInitialProjectSetup))
            {
                return GetEtherCatBusConfigDevices(System.IO.Path.Combine(
                       BelneVel.Common.Configuration.ApplicationEnvironment.Current.KrcUserConfigDirectory,
                       "Common", fileNameOrBusDriverName));
            }

            // The firmware version picks the Cabinet or Common folder for the expected path.
            var fileVersion = new Version(controller.FirmwareVersion);
            var filePathForControllerVersion = GetNormalizedFilePathForControllerVersion(fileVersion, fileNameOrBusDriverName);

            foreach (var buildResult in this.Model.BuildResults)
            {
                var deploymentDescription = buildResult.DeploymentDescription;
                if (deploymentDescription != null
                    && deploymentDescription.ActionParameter != null
                    && filePathForControllerVersion == SafetyConfigAction.NormalizePath(deploymentDescription.ActionParameter))
                {
                    // The first matching result must have succeeded and have the Install action,
                    // compared case-insensitively. Otherwise this throws instead of checking
                    // further results.
                    if (!buildResult.BuildSucceeded || !BelneVel.DeploymentPackage.Action.Install.ToString().Equals(deploymentDescription.Action, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException("Build result for bus configuration: " + busDriverName + " with file '"
                                                    + fileNameOrBusDriverName + "' not suitable!");
                    }

                    return GetEtherCatBusConfigDevices(buildResult.TargetPath);
                }
            }

            // Null when no build result matches the expected path.
            return null;
        }


        /// <summary>
        /// Gets the EtherCAT bus configuration from descriptions in the given directory.
        /// </summary>
        /// <param name="searchPath">The search path containing the physical description files path.</param>
        private static ReadOnlyCollection<BusConfigDeviceData> GetEtherCatBusConfigDevices(string searchPath)
        {
            // A missing file yields null rather than an exception.
            var fileInfo = new FileInfo(searchPath);

            if (fileInfo.Exists)
            {
                using (var fileStream = fileInfo.OpenRead())
                {
                    return BusConfigReader.GetEtherCatBusConfigDevices(fileStream);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the file path in normalized form.
        /// </summary>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <param name="fileNameOrBusDriverName">Name of the file or bus driver.</param>
        /// <returns>File path</returns>
        private static string GetNormalizedFilePathForControllerVersion(Version firmwareVersion, string fileNameOrBusDriverName)
        {
            // For example, 8.2.17 gives Config:\User\Cabinet\<name>, and 8.3.0 gives
            // Config:\User\Common\<name>.
            string folderName = firmwareVersion.Major == 8 && firmwareVersion.Minor == 2 ? "Cabinet" : "Common";

            return SafetyConfigAction.NormalizePath(
                System.IO.Path.Combine(UserBusConfigPath, folderName, fileNameOrBusDriverName));
        }
    }
}
