using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.OnlineServicesFacade;
using BelneVel.OnlineServicesFacade.Contracts;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    /// <summary>
    /// Validates if the versions of the options installed in the RSIs disk the controller is
    /// connected to match the controller option min versions.
    /// </summary>
    [UsedImplicitly]
    public class OptionVersionMismatchValidationRule : IValidationRule
    {
        private readonly ICredentialProvider credentialProvider;

        private readonly IOptionDescriptionExtensionWrapper extensionWrapper;

        private readonly IFileSystemAccess fileSystemAccess;

        private readonly IOptionPackageAccess optionPackageAccess;

        private readonly IOptionPackageFacadeFactory optionPackageFacadeFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionVersionMismatchValidationRule"/> class.
        /// </summary>
        /// <param name="optionPackageAccess">Service to perform actions on option packages.</param>
        /// <param name="fileSystemAccess">FileSystemAccess.</param>
        /// <param name="optionPackageFacadeFactory">Service to create option package facades.</param>
        /// <param name="extensionWrapper">Extension wrapper.</param>
        /// <param name="credentialProvider">The credential provider.</param>
        public OptionVersionMismatchValidationRule([NotNull] IOptionPackageAccess optionPackageAccess,
            [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IOptionPackageFacadeFactory optionPackageFacadeFactory,
            [NotNull] IOptionDescriptionExtensionWrapper extensionWrapper,
            ICredentialProvider credentialProvider)
        {
            this.credentialProvider = credentialProvider ?? throw new ArgumentNullException(nameof(credentialProvider));
            this.optionPackageAccess = optionPackageAccess ?? throw new ArgumentNullException(nameof(optionPackageAccess));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.optionPackageFacadeFactory = optionPackageFacadeFactory ??
                                              throw new ArgumentNullException(nameof(optionPackageFacadeFactory));
            this.extensionWrapper = extensionWrapper ?? throw new ArgumentNullException(nameof(extensionWrapper));
        }

        /// <inheritdoc />
        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            var conflicts = new List<DeploymentConflict>();
            // Each controller is checked on its own. A controller whose online options cannot be
            // read is skipped silently and adds no conflicts.
            foreach (var controllerDevicePair in matchedController)
            {
                var deviceController = controllerDevicePair.Key;
                var deviceInfo = controllerDevicePair.Value;
                var optionPackageFacade = optionPackageFacadeFactory.CreateOptionPackageFacade(deviceInfo, credentialProvider);
                List<FullOptionData> onlineOptions;
                try
                {
                    onlineOptions = optionPackageFacade.GetOptions().ToList();
                }
                catch (Exception)
                {
                    continue;
                }
                // Only options that are installed online and also present in the project can be
                // compared by version.
                var onlineOptionsIntersection = onlineOptions
                    .Where(option => option.IsInstalled)
                    .Where(onlineOption => deviceController.Options.Any(deviceControllerOption => deviceControllerOption.Identifier == onlineOption.Name))
                    .ToList();
                // Options the extension wrapper marks as ignored for project activation are
                // dropped before any check.
                var optionsWithDifferentVersion = (from optionInController in deviceController.Options
                    where !extensionWrapper.CheckIfOptionShouldBeIgnoredOnProjectActivation(optionInController) select optionInController).ToList();
                foreach (var optionInController in optionsWithDifferentVersion)
                {
                    // These options are never looked up in the local option packages, so checking
                    // them would always raise a conflict.
                    if (ShouldOptionBeIgnored(optionInController))
                    {
                        continue;
                    }

                    var optionIdentifier = optionInController.Identifier;
                    // The path is resolved before the online comparison because the local package
                    // check below runs whenever the online check does not end the iteration.
                    var woVOptionPath = optionPackageAccess.GetOptionPackagePath(optionIdentifier);
                    var onlineOption = onlineOptionsIntersection.FirstOrDefault(o => o.Name == optionIdentifier);
                    if (onlineOption != null)
                    {
                        var deviceInfoOptionVersion = onlineOption.Version.ToSystemVersion();
                        // A higher online version than the project's minimum would be a downgrade
                        // on deployment. It is reported, and the local package check is skipped.
                        // Example: project minimum 2.0 and online 2.1 give a downgrade conflict.
                        if (optionInController.MinVersion < deviceInfoOptionVersion)
                        {
                            AddNewDowngradeConflict(optionIdentifier, optionInController, onlineOption, conflicts, deviceController.DisplayName);
                            continue;
                        }

                        // An exact match with the online version needs no deployment, so the local
                        // package is not inspected.
                        if (NoOptionDeploymentIsNecessary(optionInController, deviceInfoOptionVersion))
                        {
                            continue;
                        }
                    }

                    // This step is reached when the option is missing online, or when the online
                    // version is lower than the project's minimum. Both then depend on the local
                    // package.
                    if (!fileSystemAccess.FileExists(woVOptionPath))
                    {
                        AddNewOptionNotInstalledInWoVConflict(optionIdentifier, optionInController, conflicts, deviceController.DisplayName);
                        continue;
                    }

                    var optionPackage = optionPackageAccess.GetOptionPackage(woVOptionPath);
                    // Any difference from the local package version is a conflict, whether the
                    // package is higher or lower.
                    if (optionInController.MinVersion != optionPackage.Version)
                    {
                        AddNewWoVInternalVersionMismatchConflict(optionIdentifier, optionPackage, optionInController, conflicts, deviceController.DisplayName);
                    }
                }
            }

            return conflicts;
        }

        /// <summary>
        /// Checks if the option should be ignored, because it's an ProConOS option or an EnableAdditionalAxes option. Currently these options are not part of the WoV, so this rule always would fail, despite the fact that the option is set for the project. Therefore ProConOS and EnableAdditionalAxes options in controller and project should not be tested by this rule.
        /// </summary>
        private static bool ShouldOptionBeIgnored(IOptionDescription optionInController)
        {
            // The prefix test ignores case. Additional-axes options are recognised by their regex
            // rather than by name.
            return optionInController.Identifier.StartsWith("ProConOS",
                       StringComparison.InvariantCultureIgnoreCase) ||
                   AtomsServices.EnableAdditionalAxes.EnableAdditionalAxes.OptionRegex.IsMatch(optionInController.Identifier);
        }

        /// <summary>
        /// Adds a new downgrade conflict.
        /// </summary>
        /// <param name="optionIdentifier">The option identifier</param>
        /// <param name="optionInController">The version of the option (min version) in the controller project.</param>
        /// <param name="deviceInfoOption">The option of the controller in form of the device info service data.</param>
        /// <param name="conflicts">List of conflicts where the new conflict should be added to.</param>
        /// <param name="controllerName">The controller name.</param>
        private static void AddNewDowngradeConflict(string optionIdentifier, IOptionDescription optionInController, OptionData deviceInfoOption, List<DeploymentConflict> conflicts, string controllerName)
        {
            var resultHeader = string.Format(Properties.Resources.DowngradeScenarioTitle, optionIdentifier, controllerName);
            var resultMessage = string.Format(Properties.Resources.DowngradeScenarioMessage, optionIdentifier, optionInController.MinVersion, deviceInfoOption.Version, controllerName);
            // The resolution hint about the online system information is appended to downgrade and
            // local-mismatch conflicts, but not to the not-installed conflict.
            var result = new DeploymentConflict(resultHeader, CombineConflictMessageWithResolutionMessage(resultMessage), ConflictType.OptionVersionMismatch);
            conflicts.Add(result);
        }

        /// <summary>
        /// Adds a new option not installed in WoV conflict.
        /// </summary>
        /// <param name="optionIdentifier">The option identifier</param>
        /// <param name="optionInController">The version of the option (min version) in the controller project.</param>
        /// <param name="conflicts">List of conflicts where the new conflict should be added to.</param>
        /// <param name="controllerName">The controller name.</param>
        private static void AddNewOptionNotInstalledInWoVConflict(string optionIdentifier, IOptionDescription optionInController, List<DeploymentConflict> conflicts, string controllerName)
        {
            var resultHeader = string.Format(Properties.Resources.ProjectOptionNotInstalledInWoVTitle, optionIdentifier);
            var resultMessage = string.Format(Properties.Resources.ProjectOptionNotInstalledInWoVMessage, optionIdentifier, optionInController.MinVersion, controllerName);
            var result = new DeploymentConflict(resultHeader, resultMessage, ConflictType.OptionVersionMismatch);
            conflicts.Add(result);
        }

        /// <summary>
        /// Adds a new woV internal version mismatch conflict.
        /// </summary>
        /// <param name="optionIdentifier">The option identifier</param>
        /// <param name="optionInstalledInWoV">The version of the option installed in the WoV.</param>
        /// <param name="optionInController">The version of the option (min version) in the controller project.</param>
        /// <param name="conflicts">List of conflicts where the new conflict should be added to.</param>
        /// <param name="controllerName">The controller name.</param>
        private static void AddNewWoVInternalVersionMismatchConflict(string optionIdentifier, LandaliaOptionPackage optionInstalledInWoV, IOptionDescription optionInController, List<DeploymentConflict> conflicts, string controllerName)
        {
            var resultHeader = string.Format(Properties.Resources.OptionVersionMismatchTitle, optionIdentifier);
            var resultMessage = string.Format(Properties.Resources.OptionVersionMismatchMessage, optionIdentifier, optionInstalledInWoV.Version, optionInController.MinVersion, controllerName);
            var result = new DeploymentConflict(resultHeader, CombineConflictMessageWithResolutionMessage(resultMessage), ConflictType.OptionVersionMismatch);
            conflicts.Add(result);
        }

        /// <summary>
        /// Combines the conflict message with the resolution message.
        /// </summary>
        private static string CombineConflictMessageWithResolutionMessage(string conflictMessage)
        {
            return $"{conflictMessage}{Environment.NewLine}{Properties.Resources.OnlineSystemInformationResolutionMessage}";
        }

        /// <summary>
        /// Check if no option deployment is necessary
        /// </summary>
        private static bool NoOptionDeploymentIsNecessary(IOptionDescription optionInController, System.Version onlineOptionVersion)
        {
            return optionInController.MinVersion == onlineOptionVersion;
        }
    }
}
