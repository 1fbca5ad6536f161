/*
 * For each matched controller that supports the additional axes option, checks whether the
 * device's installed option set fits the project's controller. A controller without sufficient
 * option support gets an insufficient-option conflict. Otherwise the device's options are read
 * through an option package facade, keeping only names that match the option regex and customers
 * that mention "LANDALIA". Versions of generated options are synced into the object store. A
 * mismatch conflict is raised only when installed active options are missing from the project and
 * need more external axes than the controller supports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.EnableAdditionalAxes;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.OnlineServicesFacade;
using BelneVel.OnlineServicesFacade.Contracts;
using BelneVel.KrcOnline.Properties;
using Version = System.Version;
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public partial class EnableAdditionalAxesMismatchValidationRule : IValidationRule
    {
        [NotNull]
        private readonly IAdditionalAxesHandling additionalAxesHandling;

        [NotNull]
        private readonly ICredentialProvider credentialProvider;

        [NotNull]
        private readonly IObjectStore objectStore;

        [NotNull]
        private readonly IOptionPackageFacadeFactory optionPackageFacadeFactory;

        public EnableAdditionalAxesMismatchValidationRule(
            [NotNull] IOptionPackageFacadeFactory optionPackageFacadeFactory,
            [NotNull] ICredentialProvider credentialProvider,
            [NotNull] IAdditionalAxesHandling additionalAxesHandling,
            [NotNull] IObjectStore objectStore)
        {
            // All four dependencies are required and checked here, so the methods below use them
            // without null checks.
            this.optionPackageFacadeFactory = optionPackageFacadeFactory ??
                                              throw new ArgumentNullException("optionPackageFacadeFactory");
            this.credentialProvider = credentialProvider ?? throw new ArgumentNullException("credentialProvider");
            this.additionalAxesHandling = additionalAxesHandling ??
                                          throw new ArgumentNullException("additionalAxesHandling");
            this.objectStore = objectStore ?? throw new ArgumentNullException("objectStore");
        }

        public IList<DeploymentConflict> Validate(
            List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            var conflicts = new List<DeploymentConflict>();
            foreach (var controller in matchedController)
            {
                var deviceController = controller.Key;
                var deviceInfo = controller.Value;
                // Controllers without the additional axes option produce no conflict of any kind.
                if (!additionalAxesHandling.SupportsAdditionalAxesOption(deviceController))
                {
                    continue;
                }

                // This check comes before any device access, so no option package facade is opened
                // for such a controller.
                if (!additionalAxesHandling.HasSufficientOptionSupport(deviceController))
                {
                    conflicts.Add(InsufficientOptionConflict(deviceController));
                    continue;
                }

                var devAdditionalAxesOptions =
                    additionalAxesHandling.GetAdditionalAxesOptions(deviceController).ToList();
                // A facade is created and disposed for each remaining controller, so every such
                // controller costs one device query.
                var installedAdditionalAxesOptions = GetInstalledLandaliaAxesOptions(deviceInfo);
                // Only installed options feed the subset and axes checks, while the version sync
                // below also sees entries that are not installed.
                var installedActiveAddOptions = installedAdditionalAxesOptions
                    .Where(o => o.IsInstalled)
                    .ToList();

                // The sync runs before the early exits, so versions are stored even when no
                // conflict follows.
                MatchGeneratedOptionVersion(devAdditionalAxesOptions, installedAdditionalAxesOptions);
                // For example, installed {A, B} and project {A, C} is not a subset, since C is
                // missing, so the checks go on.
                if (!installedActiveAddOptions.Any() ||
                    ControllerOptionsAreSubsetOfInstalledOptions(
                        devAdditionalAxesOptions, installedActiveAddOptions))
                {
                    continue;
                }

                // These are names installed on the device but absent from the project. Installed
                // {A} with project {A, C} gives an empty set and no conflict. Installed {A, B}
                // with project {A, C} gives {B}.
                var optionsDifferentThanNew = installedActiveAddOptions.Select(x => x.Name)
                    .Except(devAdditionalAxesOptions.Select(d => d.Identifier))
                    .ToList();

                if (!optionsDifferentThanNew.Any())
                {
                    continue;
                }

                var availableAdditionalAxes = additionalAxesHandling.GetSupportedExternalAxes(deviceController, false);
                var installedExternalAxes =
                    additionalAxesHandling.GetSupportedExternalAxes(installedActiveAddOptions.Select(x => x.Name));

                // Extra options are tolerated as long as the axes they need do not exceed what the
                // project's controller supports.
                if (installedExternalAxes <= availableAdditionalAxes)
                {
                    continue;
                }

                // The message lists every installed active option, not only the ones missing from
                // the project.
                conflicts.Add(OptionsMismatchConflict(installedActiveAddOptions.Select(x => x.Name).ToList(),
                    deviceController));
            }

            return conflicts;
        }

        private List<FullOptionData> GetInstalledLandaliaAxesOptions(FullDeviceInfo deviceInfo)
        {
            using (var optionPackageFacade = optionPackageFacadeFactory.CreateOptionPackageFacade(deviceInfo,
                credentialProvider))
            {
                // Customer is null-checked before IndexOf, and the match is a case-insensitive
                // substring. ToList runs inside the using block, so enumeration finishes before
                // the facade is disposed.
                return optionPackageFacade
                    .GetOptions()
                    .Where(o => o.Customer != null &&
                                EnableAdditionalAxes.OptionRegex.IsMatch(o.Name) &&
                                o.Customer.IndexOf("LANDALIA", 0, StringComparison.InvariantCultureIgnoreCase) >=
                                0)
                    .ToList();
            }
        }

        private void MatchGeneratedOptionVersion(List<IOptionDescription> deviceControllerOptions,
            List<FullOptionData> installedOptions)
        {
            // Options with an empty original catalog name count as generated, and only these get
            // their version synced.
            foreach (var generatedOption in deviceControllerOptions.Where(x =>
                string.IsNullOrEmpty(x.GetOriginalCatalogName())))
            {
                var installedVersion = installedOptions
                    .FirstOrDefault(x => x.Name.Equals(generatedOption.Identifier));

                // Skipped when no installed option has the same name under case-sensitive Equals,
                // when the installed revision is negative, or when the versions are already equal.
                if (installedVersion == null || installedVersion.Version.Revision < 0 ||
                    installedVersion.Version.ToSystemVersion().Equals(generatedOption.MinVersion))
                {
                    continue;
                }

                var targetVersion = new Version(generatedOption.MinVersion.Major, generatedOption.MinVersion.Minor,
                    Math.Max(generatedOption.MinVersion.Build, 0), installedVersion.Version.Revision);

                // save version number of generated option into library to avoid unnecessary option package compare
                using (var trans = new OsTrans(objectStore,
                    generatedOption.Identifier + targetVersion?.ToString()))
                {
                    // MinVersion is changed inside the transaction, which is named by the
                    // identifier plus the target version, and EndUpdate is called before it is
                    // disposed.
                    generatedOption.MinVersion = targetVersion;
                    trans.EndUpdate();
                }
            }
        }

        private static bool ControllerOptionsAreSubsetOfInstalledOptions(
            List<IOptionDescription> deviceControllerOptions,
            List<FullOptionData> installedOptions)
        {
            // True when every project option identifier appears among installed names, so an empty
            // project list counts as a subset.
            return !deviceControllerOptions.Select(d => d.Identifier)
                .Except(installedOptions.Select(x => x.Name))
                .Any();
        }

        /// <summary>
        /// The controller holds additional axes options the project's controller does not have:
        /// the conflict names them and offers to add the missing options to the project's
        /// controller when that is possible.
        /// </summary>
        private DeploymentConflict OptionsMismatchConflict(List<string> installedOptionNames, IDeviceController controller)
        {
            var conflict = new DeploymentConflict(
                Resources.OptionMismatch,
                string.Format(Resources.OptionMismatchDescription, string.Join(", ", installedOptionNames), controller.DisplayName),
                ConflictType.OptionCompatibilityMismatch);

            // Without aggregatable options the conflict has no resolution.
            if (additionalAxesHandling.CanAggregateOptions(controller, out var optionsToAdd))
            {
                conflict.AddResolution(new AddAdditionalOptionsResolution(additionalAxesHandling, optionsToAdd, controller) {IsDefault = true});
            }

            return conflict;
        }

        /// <summary>
        /// Can carry up to two resolutions: adding options, which is the default, and replacing
        /// options. It carries none when neither is possible.
        /// </summary>
        private DeploymentConflict InsufficientOptionConflict(IDeviceController controller)
        {
            var conflict = new DeploymentConflict(
                Resources.InsufficientOptionTitle,
                string.Format(Resources.InsufficientOptionMessage, controller.DisplayName),
                ConflictType.InsufficientAdditionalAxesOption);

            if (additionalAxesHandling.CanAggregateOptions(controller, out var optionsToAdd))
            {
                var aggregateResolution =
                    new AddAdditionalOptionsResolution(additionalAxesHandling, optionsToAdd, controller)
                        {IsDefault = true};
                conflict.AddResolution(aggregateResolution);
            }

            if (additionalAxesHandling.CanReplaceOptions(controller, out var optionsToReplace))
            {
                var replaceResolution =
                    new ReplaceAdditionalOptionsResolution(additionalAxesHandling, optionsToReplace, controller);
                conflict.AddResolution(replaceResolution);
            }

            return conflict;
        }
    }
}
