/*
 * Turns a project's option list into KOP file containers that describe which option packages to
 * install, update or uninstall on a controller. CreateKopFileContainers compares the project
 * options with the installed options to split them into an install-or-update group and an
 * uninstall group. It asks the instruction generator for instructions for each group and throws on
 * the first reported error. Each instruction becomes a container backed by an extracted or
 * in-memory KOP file cache. Finally every container gets a dependency level computed against the
 * options of all containers.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using Syritia.ObjectStore;
    using JetBrains.Annotations;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
    using BelneVel.Contracts.DeviceInfo;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.DeploymentPackage.Installer.Implementation;
    using BelneVel.DeploymentPackage.OptionPackage;
    using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
    using BelneVel.Atoms;

    /// <summary>
    /// The implementation of the kop file container factory.
    /// </summary>
    public class KopFileContainerFactory : IKopFileContainerFactory
    {
        /// <summary>
        /// Collaborators and controller data fixed at construction; they are handed to each cache
        /// or container this factory creates.
        /// </summary>
        private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;
        private readonly ControllerType controllerType;
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;
        private readonly IDependencyFileInformationMatcher dependencyFileInformationMatcher;
        private readonly Version firmwareVersion;
        private readonly IKopConfigurationAccess kopConfigurationAccess;
        private readonly IOptionInstructionGenerator optionInstructionGenerator;
        private readonly IOptionPackageAccess optionPackageAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="KopFileContainerFactory"/> class.
        /// </summary>
        /// <param name="optionInstructionGenerator">The option instruction generator.</param>
        /// <param name="optionPackageAccess">The option package access.</param>
        /// <param name="controllerOptionRegistryAccess">The controller options access.</param>
        /// <param name="controllerType">The controller type.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <param name="kopConfigurationAccess">The KOP configuration access.</param>
        /// <param name="dependencyFileInfoBuilder">The dependency file info builder.</param>
        /// <param name="dependencyFileInformationMatcher">The dependency file information matcher.</param>
        public KopFileContainerFactory([NotNull] IOptionInstructionGenerator optionInstructionGenerator, [NotNull] IOptionPackageAccess optionPackageAccess, [NotNull] IControllerOptionRegistryAccess controllerOptionRegistryAccess, ControllerType controllerType, Version firmwareVersion, [NotNull] IKopConfigurationAccess kopConfigurationAccess, [NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder, [NotNull] IDependencyFileInformationMatcher dependencyFileInformationMatcher)
        {
            // Every service is checked for null here so later calls can use it without checks;
            // controllerType and firmwareVersion are stored without checks.
            if (optionInstructionGenerator == null)
            {
                throw new ArgumentNullException("optionInstructionGenerator");
            }

            if (optionPackageAccess == null)
            {
                throw new ArgumentNullException("optionPackageAccess");
            }

            if (controllerOptionRegistryAccess == null)
            {
                throw new ArgumentNullException("controllerOptionRegistryAccess");
            }

            if (kopConfigurationAccess == null)
            {
                throw new ArgumentNullException("kopConfigurationAccess");
            }

            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException("dependencyFileInfoBuilder");
            }

            if (dependencyFileInformationMatcher == null)
            {
                throw new ArgumentNullException("dependencyFileInformationMatcher");
            }

            this.optionInstructionGenerator = optionInstructionGenerator;
            this.optionPackageAccess = optionPackageAccess;
            this.controllerType = controllerType;
            this.firmwareVersion = firmwareVersion;
            this.kopConfigurationAccess = kopConfigurationAccess;
            this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
            this.dependencyFileInformationMatcher = dependencyFileInformationMatcher;
        }

        /// <summary>
        /// Creates the KOP file container.
        /// </summary>
        /// <param name="optionsInProjectToActivate">The options which are in the project to activate.</param>
        /// <param name="installedOptions">The currently installed options.</param>
        /// <param name="availableOptions">The available options.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="needExtraction">Ture, if the KOP files are needed to extract during creation.</param>
        /// <returns>The collection of kop file containers.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// optionsInProjectToActivate
        /// or
        /// installedOptions
        /// or
        /// availableOptions
        /// or
        /// objectStore
        /// or
        /// deviceController
        /// </exception>
        public IEnumerable<IKopFileContainer> CreateKopFileContainers(ICollection<IOptionDescription> optionsInProjectToActivate, ICollection<IOptionDescription> installedOptions, ICollection<OptionData> availableOptions, IObjectStore objectStore, IDeviceController deviceController, bool needExtraction)
        {
            // These checks run as soon as the method is called, because this method is not an
            // iterator; the private helpers it calls are iterators and do nothing until
            // enumerated.
            if (optionsInProjectToActivate == null)
            {
                throw new ArgumentNullException("optionsInProjectToActivate");
            }

            if (installedOptions == null)
            {
                throw new ArgumentNullException("installedOptions");
            }

            if (availableOptions == null)
            {
                throw new ArgumentNullException("availableOptions");
            }

            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }


            var result = new List<IKopFileContainer>();

            // An option goes to install or update when no installed option has its identifier and
            // version. An installed option goes to uninstall only when the project has no option
            // with its identifier at any version. So an option that the project holds at a
            // different version lands only in the install group.
            var installOrUpdateOptions = GetOptionsToInstallOrUpdate(installedOptions, optionsInProjectToActivate).ToList();
            var uninstallOptions = GetOptionsToUninstall(installedOptions, optionsInProjectToActivate).ToList();

            // ToList forces the lazy helpers to run here, so generator errors and missing-package
            // errors surface from this call; install and update containers come before uninstall
            // containers.
            result.AddRange(CreateInstallKopFileContainers(installOrUpdateOptions, installedOptions, availableOptions, objectStore, deviceController, needExtraction).ToList());
            result.AddRange(CreateUninstallKopFileContainers(uninstallOptions, deviceController, installedOptions, needExtraction).ToList());

            // Done last so each container sees the options of all containers, installs and
            // uninstalls alike.
            SetDependencyLevel(result, deviceController);
            
            return result;
        }

        /// <summary>
        /// Creates the KOP file container to uninstall a option.
        /// </summary>
        /// <param name="optionToUninstall">To uninstall option</param>
        /// <param name="installedOptions">The currently installed option</param>
        /// <param name="needExtraction">Ture, if the KOP files are needed to extract during creation. </param>
        /// <returns>The KOP file container for uninstall a option.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// optionToUninstall
        /// or
        /// installedOptions
        /// </exception>
        public IKopFileContainer CreateUninstallKopFileContainer(IOptionDescription optionToUninstall, IEnumerable<IOptionDescription> installedOptions, bool needExtraction)
        {
            if (optionToUninstall == null)
            {
                throw new ArgumentNullException("optionToUninstall");
            }

            if (installedOptions == null)
            {
                throw new ArgumentNullException("installedOptions");
            }

            // The package path is the option's installation folder joined with '<Identifier>.kop';
            // identifier Abc in folder F gives F joined with Abc.kop.
            string optionInstallationPath = optionPackageAccess.GetOptionInstallationPath(optionToUninstall);

            string optionToUninstallPackagePath = Path.Combine(optionInstallationPath, String.Format("{0}.kop", optionToUninstall.Identifier));

            var installedOptionList = installedOptions.ToList();
            IKopFileCache kopFileCache = CreateKopFileCache(needExtraction, optionToUninstallPackagePath, optionToUninstall, installedOptionList);

            // No replaced option is passed, unlike the update containers built from instructions.
            return new KopFileContainer(optionToUninstall, kopFileCache, optionToUninstallPackagePath, null, InstallationAction.Uninstallation, InstructionOperationType.Uninstallation, optionInstallationPath, controllerType, firmwareVersion, kopConfigurationAccess);
        }

        /// <summary>
        /// Matches by exact name and by normalized version against the option's MinVersion; throws
        /// when nothing matches.
        /// </summary>
        private static OptionData FindOptionToInstall(IOptionDescription optionToInstall, IEnumerable<OptionData> availableOptions)
        {
            // Name uses string.Equals, which is ordinal and case-sensitive, unlike IsMatch; the
            // package version is converted to System.Version and both sides are normalized. The
            // first qualifying package in enumeration order wins.
            var found = availableOptions.FirstOrDefault(option => option.Name.Equals(optionToInstall.Identifier) && option.Version.ToSystemVersion().NormalizeVersion().Equals(optionToInstall.MinVersion.NormalizeVersion()));
            if (found == null)
            {
                throw new InvalidOperationException(String.Format("No available package found for option '{0}' with version '{1}'.", optionToInstall.Identifier, optionToInstall.MinVersion));
            }

            return found;
        }

        private static string GetOptionIdentifier(IOptionDescription option, bool versionControlled)
        {
            string optionIdentifier;
            if (versionControlled)
            {
                var versionDepthToCompare = 4;
                if (!option.GetOptionInstallIntegrated())
                {
                    versionDepthToCompare = 3;
                }

                optionIdentifier = "{0}{1}".FormatInvariant(option.Identifier, option.MinVersion.NormalizeVersion().ToString(versionDepthToCompare));
            }
            else
            {
                optionIdentifier = "{0}".FormatInvariant(option.Identifier);
            }

            return optionIdentifier;
        }

        private static IEnumerable<IOptionDescription> GetOptionsToInstallOrUpdate(IEnumerable<IOptionDescription> installedOptions, IEnumerable<IOptionDescription> optionsInProjectToActivate)
        {
            // Options flagged to be ignored on project activation are dropped first; the rest stay
            // only if no installed option has the same version-controlled key. The result is lazy
            // and the caller materializes it.
            var optionsToActivate = optionsInProjectToActivate.Where(optionInProjectToActivate => !optionInProjectToActivate.CheckIfOptionShouldBeIgnoredOnProjectActivation()).Where(optionInProjectToActivate => !installedOptions.Any(option => IsMatch(option, optionInProjectToActivate, true)));
            return optionsToActivate;
        }

        private static bool IsMatch(IOptionDescription optionA, IOptionDescription optionB, bool versionControlled)
        {
            // Each side takes its version depth from its own integrated flag, so an integrated and
            // a non-integrated option with equal identifier and version give keys of different
            // length and do not match.
            string optionIdentifierInOptionA = GetOptionIdentifier(optionA, versionControlled);
            string optionIdentifierInOptionOptionB = GetOptionIdentifier(optionB, versionControlled);

            return IsMatch(optionIdentifierInOptionA, optionIdentifierInOptionOptionB);
        }

        private static bool IsMatch(string optionIdentifierA, string optionIdentifierB)
        {
            // Keys are compared ordinally, ignoring case.
            var isMatch = optionIdentifierA.Equals(optionIdentifierB, StringComparison.OrdinalIgnoreCase);

            return isMatch;
        }

        private static void SetDependencyLevel(List<IKopFileContainer> kopFileContainers, IDeviceController deviceController)
        {
            // The option list is built once and shared by every container's ApplyDependencyLevel
            // call.
            var options = kopFileContainers.Select(kfc => kfc.Option).ToList();

            foreach (var kfc in kopFileContainers)
            {
                kfc.ApplyDependencyLevel(options, deviceController);
            }
        }

        private IEnumerable<IKopFileContainer> CreateInstallKopFileContainers(IEnumerable<IOptionDescription> optionsToInstall, ICollection<IOptionDescription> installedOptions, ICollection<OptionData> availableOptions, IObjectStore objectStore, IDeviceController deviceController, bool needExtraction)
        {
            // Dependency errors are resolved automatically and explicit incompatibilities are
            // verified; the restore flag is set when the device reports a backup manager restore
            // history.
            OptionInstructionGeneratorSettings optionInstructionGeneratorSettings = new OptionInstructionGeneratorSettings
            {
                AutoResolveDependencyErrors = true,
                IsRestoreFromBackupManagerBackup = deviceController.GetBackupManagerRestoreHistory().HasValue,
                VerifyExplicitIncompatibleDependencies = true
            };
            List<OptionInstruction> optionsInstructions = optionInstructionGenerator.GenerateInstructionsForInstallation(optionsToInstall.ToList(), installedOptions, objectStore, deviceController, optionInstructionGeneratorSettings).ToList();

            // Only the first error across all instructions is thrown, and nothing is yielded
            // before it because this check runs when enumeration starts.
            OptionError error = optionsInstructions.SelectMany(instruction => instruction.Errors).FirstOrDefault();
            if (error != null)
            {
                throw ErrorHelper.CreateException(error);
            }

            foreach (var kfc in CreateKopFileContainersFromOptionActionMessages(optionsInstructions, availableOptions, installedOptions, needExtraction))
            {
                yield return kfc;
            }
        }

        private IKopFileCache CreateKopFileCache(bool needExtraction, string optionToUpdatePackagePath, IOptionDescription optionDescription, ICollection<IOptionDescription> installedOptions)
        {
            if (needExtraction)
            {
                return new ExtractedKopFileCache(optionToUpdatePackagePath, optionDescription, firmwareVersion, controllerType, installedOptions, dependencyFileInfoBuilder, dependencyFileInformationMatcher);
            }

            return new MemoryKopFileCache(optionToUpdatePackagePath, optionDescription, firmwareVersion, controllerType, installedOptions, dependencyFileInfoBuilder, dependencyFileInformationMatcher);
        }

        private IEnumerable<IKopFileContainer> CreateKopFileContainersFromOptionActionMessages(ICollection<OptionInstruction> optionInstructions, ICollection<OptionData> availableOptions, ICollection<IOptionDescription> installedOptions, bool needExtraction)
        {
            // Context for every cache: all installed options plus instruction options whose
            // identifier is not installed yet, compared case-sensitively. Example: installed A and
            // B with instructions for B and C give A, B and C, where B is the installed entry.
            var mixedOptionsToInstallAndInstalled = optionInstructions
                .Where(x => !installedOptions.Any(y => y.Identifier.Equals(x.Option.Identifier)))
                .Select(x => x.Option);
            var mixedOptions = installedOptions.Union(mixedOptionsToInstallAndInstalled).ToList();


            foreach (OptionInstruction optionInstruction in optionInstructions)
            {
                switch (optionInstruction.InstructionOperationType)
                {
                    case InstructionOperationType.New:
                    case InstructionOperationType.Installation:
                        // Throws if the available options hold no package with this name and
                        // version.
                        var oldOption = FindOptionToInstall(optionInstruction.Option, availableOptions);
                        // The package path comes from the matched available package, while the
                        // installation path is derived from the instruction's option.
                        string optionToInstallPackagePath = optionPackageAccess.GetOptionPackagePath(oldOption);
                        string new_aa = optionPackageAccess.GetOptionInstallationPath(optionInstruction.Option);
                        IKopFileCache ffcNew = CreateKopFileCache(needExtraction, optionToInstallPackagePath, optionInstruction.Option, mixedOptions);
                        // Both New and Installation map to InstallationAction.Installation; the
                        // operation type passed alongside keeps them apart.
                        yield return new KopFileContainer(optionInstruction.Option, ffcNew, oldOption.VersionAppendix, null, InstallationAction.Installation, optionInstruction.InstructionOperationType, new_aa, controllerType, firmwareVersion, kopConfigurationAccess);
                        break;
                    case InstructionOperationType.Update:
                        var optionToUpdate = FindOptionToInstall(optionInstruction.Option, availableOptions);
                        string optionToUpdatePackagePath = optionPackageAccess.GetOptionPackagePath(optionToUpdate);
                        // The installed option this update replaces, handed to the container next
                        // to the new package.
                        IOptionDescription optionToUninstall = optionInstruction.ExistingUpdateOption;
                        string update_aa = optionPackageAccess.GetOptionInstallationPath(optionInstruction.Option);
                        IKopFileCache ffcUpdate = CreateKopFileCache(needExtraction, optionToUpdatePackagePath, optionInstruction.Option, mixedOptions);
                        yield return new KopFileContainer(optionInstruction.Option, ffcUpdate, optionToUpdate.VersionAppendix, optionToUninstall, InstallationAction.Update, optionInstruction.InstructionOperationType, update_aa, controllerType, firmwareVersion, kopConfigurationAccess);
                        break;
                    case InstructionOperationType.Uninstallation:
                        // Uninstall instructions use the plain installed list as cache context,
                        // not mixedOptions.
                        yield return CreateUninstallKopFileContainer(optionInstruction.Option, installedOptions, needExtraction);
                        break;
                    // Corrupt instructions produce no container.
                    case InstructionOperationType.Corrupt:
                        break;
                    default:
                        // Any other operation value is rejected, reporting the enum's numeric
                        // value.
                        throw new InvalidEnumArgumentException("optionInstruction.InstructionOperationType", (int)optionInstruction.InstructionOperationType, typeof(InstructionOperationType));
                }
            }
        }

        private IEnumerable<IKopFileContainer> CreateUninstallKopFileContainers(IEnumerable<IOptionDescription> optionsToUninstall, IDeviceController deviceController, ICollection<IOptionDescription> installedOptions, bool needExtraction)
        {
            // As in the install path, errors across all instructions are checked before the first
            // container is yielded.
            var uninstallOptions = optionInstructionGenerator.GenerateInstructionsForUninstallation(optionsToUninstall.ToList(), deviceController, false).ToList();

            OptionError uninstallError = uninstallOptions.SelectMany(instruction => instruction.Errors).FirstOrDefault();
            if (uninstallError != null)
            {
                throw ErrorHelper.CreateException(uninstallError);
            }

            foreach (var optionInstruction in uninstallOptions)
            {
                // One container per returned instruction, built from that instruction's option.
                yield return CreateUninstallKopFileContainer(optionInstruction.Option, installedOptions, needExtraction);
            }

        }

        private IEnumerable<IOptionDescription> GetOptionsToUninstall(IEnumerable<IOptionDescription> installedOptions, IEnumerable<IOptionDescription> optionsInProjectToActivate)
        {
            // An installed option is chosen only if it is not flagged to be ignored, the
            // controller option registry reports it as installed integrated, and no project option
            // has its identifier, compared without version.
            var optionsToUninstall = installedOptions.Where(installedOption => !installedOption.CheckIfOptionShouldBeIgnoredOnProjectActivation() && controllerOptionRegistryAccess.IsOptionIntegratedInstalled(installedOption.Identifier) && !optionsInProjectToActivate.Any(option => IsMatch(installedOption, option, false)));

            return optionsToUninstall;
        }
    }
}
