namespace BelneVel.AtomsServices.ExtensionMethods
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using global::BelneVel.Atoms;
    using global::BelneVel.Atoms.Device;
    using global::BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
    using global::BelneVel.AtomsServices.Interfaces.FileDelete;
    using global::BelneVel.AtomsServices.Interfaces.FileManipulation;
    using global::BelneVel.AtomsServices.Interfaces.FileUpdate;
    using global::BelneVel.AtomsServices.Interfaces.PlatformDependency;
    using global::BelneVel.AtomsServices.OptionHandling;
    using global::BelneVel.AtomsServices.OptionHandling.Contracts;
    using global::BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation;
    using global::BelneVel.AtomsServices.OptionHandling.DependencyNode;
    using global::BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
    using global::BelneVel.AtomsServices.OptionHandling.EitherOptionDependencies;
    using global::BelneVel.AtomsServices.OptionHandling.FileManipulations;
    using global::BelneVel.AtomsServices.OptionHandling.FileUpdate;
    using global::BelneVel.AtomsServices.OptionHandling.PlatformDependencies;
    using global::BelneVel.Contracts.DeviceInfo;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// The option extensions class
    /// </summary>
    public static class OptionDescriptionExtensions
    {
        /// <summary>
        /// Flag indicating whether this is a built in option
        /// </summary>
        public static readonly string BuiltInOptionIdentifier = "IsBuiltInOption";

        /// <summary>
        /// Gets the name of the option for user interface.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <returns>Name of the user interface.</returns>
        public static string GetNameForUser(this IOptionDescription optionDescription)
        {
            // A null option yields an empty name rather than throwing, so callers can bind the
            // result directly.
            if (optionDescription == null)
            {
                return string.Empty;
            }

            // A default name starting with "IOptionDescription" is treated as unset, so such names
            // fall back to the identifier.
            string defaultName = ObjectStoreExtensions.DefaultName(optionDescription);
            if (!string.IsNullOrEmpty(defaultName) && !defaultName.StartsWith("IOptionDescription"))
            {
                return defaultName;
            }

            return optionDescription.Identifier;
        }

        /// <summary>
        /// If an Option shouldn't be installed by either activating the master software package or adding onto the robot project this method will return true.
        /// </summary>
        /// <param name="optionDescription">The option description to check</param>
        /// <returns>True, if the option should not be installed on activation.</returns>
        public static bool CheckIfOptionShouldBeIgnoredOnProjectActivation(this IOptionDescription optionDescription)
        {
            // Built-in options are always skipped, before the installation type is even read.
            if (optionDescription.IsLandaliaControllerOption())
            {
                return true;
            }

            OptionInstallationType optionInstallationType = OptionPropertiesRoot.GetOptionInstallationType(optionDescription);
            // Only a catalog option that is also set to autoinstall is skipped; either condition
            // alone keeps the option.
            if (OptionPropertiesRoot.GetIsMultiprogCatalogOption(optionDescription) &&
                optionInstallationType == OptionInstallationType.Autoinstall)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if an option requires file manipulations.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="projectOptions">The options that are already part of the project.</param>
        /// <returns>A list of file manipulation execution objects.</returns>
        public static IList<FileManipulationExecution> GetFileManipulationExecutions(
            this IOptionDescription optionDescription, IDeviceController deviceController, ICollection<IOptionDescription> projectOptions)
        {
            // FirmwareVersion and the controller type are read once and used to filter every
            // manipulation below.
            string controllerVersion = deviceController.FirmwareVersion;
            ControllerType controllerType = deviceController.GetControllerType();

            // needed to fill into the reference class
            IList<DependencyFileInfoContainer<Interfaces.FileManipulation.FileManipulation>> fileManipulations = optionDescription.GetAllFileChangesManipulations<Interfaces.FileManipulation.FileManipulation>();
            // The target path must be filled from the reference class name before matching, since
            // the matcher works on the container's file info.
            fileManipulations.ForEach(
                container =>
                {
                    container.DependencyFileInfo.TargetFilePath = container.ReferenceClass.Name;
                });

            // filter them by fileinformation/version
            DependencyFileInformationMatcher dependencyFileInformationMatcher = new DependencyFileInformationMatcher();
            // Only manipulations whose version, controller type and project options fit this
            // controller survive this step.
            IEnumerable<DependencyFileInfoContainer<Interfaces.FileManipulation.FileManipulation>> matchingFileManipulations = dependencyFileInformationMatcher.GetMatchingDependencyFileInformations(fileManipulations, controllerVersion, controllerType, projectOptions);

            return
                FileManipulationExecutionAccessor.GetFileManipulationExecutions(
                    deviceController,
                    optionDescription,
                    matchingFileManipulations.Select(x => x.ReferenceClass))
                .ToList();
        }

        /// <summary>
        /// Gets the file update actions that are described by the specified option.
        /// </summary>
        /// <param name="optionDescription">The option.</param>
        /// <returns>A collection of file update actions that are described by the specified option.</returns>
        [Obsolete("This method is replaced by GetAllFileChangesManipulations<T>(IOptionDescription optionDescription). Instead of FileUpdateActions Manipulation<FileUpdateAction> should be used.")]
        private static IList<FileUpdateAction> GetFileUpdateActions(this IOptionDescription optionDescription)
        {
            return FileUpdateActionAccessor.GetFileUpdateActions(optionDescription, null);
        }

        /// <summary>
        /// Gets the file manipulations that are described by the specified option.
        /// </summary>
        /// <param name="optionDescription">The option.</param>
        /// <returns>A collection of file manipulations that are described by the specified option.</returns>
        [Obsolete("This method is replaced by GetAllFileChangesManipulations<T>(IOptionDescription optionDescription). Instead of Manipulation Manipulation<Manipulation> should be used.")]
        private static IList<Interfaces.FileManipulation.FileManipulation> GetFileManipulations(this IOptionDescription optionDescription)
        {
            return FileManipulationAccessor.GetFileManipulations(optionDescription, null);
        }

        /// <summary>
        /// Determines whether the specified option is an dependent to the option with the specified identifier.
        /// </summary>
        /// <param name="optionDescription">The option to inspect.</param>
        /// <param name="optionIdentifier">The option identifier to inspect for.</param>
        /// <returns>True when the option is dependent to the option with the specified identifier; else false.</returns>
        public static bool IsDependentTo(this IOptionDescription optionDescription, string optionIdentifier)
        {
            // Only supported option dependencies count, so a dependency whose listed versions are
            // all unsupported does not make the option dependent.
            return optionDescription.GetSupportedOptionDependencies().Any(op => op.Identifier == optionIdentifier);
        }

        /// <summary>
        /// Returns all the supported option dependencies of the specified option description.
        /// </summary>
        /// <param name="optionDescription">The option description for which to deliver the option dependencies.</param>
        /// <returns>An enumeration of all supported option dependencies.</returns>
        public static IEnumerable<IDependencyDescription> GetSupportedOptionDependencies(this IOptionDescription optionDescription)
        {
            // If Version is set we do support this version
            // If no version is set we support all dependencies
            return optionDescription.AllDependencies.Where(dp => dp.GetDependencyType() == DependencyType.Option && (!dp.Versions.Any() || dp.Versions.Any(v => v.IsSupported)));
        }

        /// <summary>
        /// Gets the either option dependencies.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <returns>Either option dependencies.</returns>
        public static IList<EitherOptionDependency> GetEitherOptionDependencies(this IOptionDescription optionDescription)
        {
            return EitherOptionDependencyAccessor.GetEitherOptionDependencies(optionDescription);
        }

        /// <summary>
        /// Gets the platform dependencies.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <returns>Platform dependencies.</returns>
        public static IList<PlatformDependency> GetPlatformDependencies(this IOptionDescription optionDescription)
        {
            return PlatformDependencyAccessor.GetPlatformDependencies(optionDescription);
        }

        /// <summary>
        /// Gets the file delete containers.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <returns>Containers each with a filepath to delete.</returns>
        public static IList<DependencyFileInfoContainer<string>> GetFileDeleteContainers(this IOptionDescription optionDescription)
        {
            return FilePathDeletesAccessor.GetFilePathDeletes(optionDescription);
        }

        /// <summary>
        /// Gets the option dependency level.
        /// </summary>
        /// <param name="optionToCalculateLevel">The option description to get the dependency level of.</param>
        /// <param name="optionsAgainstWhichApplyDependency">Dependent options.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <returns>The dependency level.</returns>
        public static int GetDependencyLevel(this IOptionDescription optionToCalculateLevel, IEnumerable<IOptionDescription> optionsAgainstWhichApplyDependency, IDeviceController deviceController)
        {
            // Level 0 means no dependency on any other option in the given set.
            int level = 0;
            var optionDescriptions = optionsAgainstWhichApplyDependency.ToList();
            // The option is removed from its own candidate list so it cannot count as its own
            // dependency; the shorter list is passed down on each recursion.
            optionDescriptions.Remove(optionToCalculateLevel);
            var orDependencies = 
                optionToCalculateLevel
                    .GetEitherOptionDependencies()
                    .SelectMany(either => either.Dependencies)
                    .Select(dependency => dependency.Identifier);
            // Unlike GetSupportedOptionDependencies, this takes every option dependency regardless
            // of version support.
            var dependentOptions =
                optionToCalculateLevel.AllDependencies
                .Where(dependency => dependency.DependencyType == DependencyType.Option.ToInvariantString())
                .Select(dependency => dependency.Identifier);
            // A platform dependency applies only on a matching firmware type whose version string
            // contains the target version, e.g. target "8.6" matches firmware "V8.6.3".
            var platformDependencies =
                optionToCalculateLevel
                .GetPlatformDependencies()
                .Where(x => x.TargetPlatform == deviceController.FirmwareType && deviceController.FirmwareVersion.Contains(x.TargetVersion))
                .SelectMany(dependency => dependency.Dependencies).Select(dependency => dependency.Identifier);
            
            // The level is the longest chain: an option depending on A, where A depends on B and
            // both are in the set, gets 2.
            foreach (var optionIdentifier in dependentOptions.Union(orDependencies).Union(platformDependencies))
            {
                int localLevel = 0;
                var dependentOption = optionDescriptions.FirstOrDefault(op => op.Identifier == optionIdentifier);
                // Identifiers not in the set add nothing, so dependencies outside the given
                // options do not raise the level.
                if (dependentOption != null)
                {
                    localLevel += 1;
                    localLevel += dependentOption.GetDependencyLevel(optionDescriptions, deviceController);
                }

                if (localLevel > level)
                {
                    level = localLevel;
                }
            }

            return level;
        }

        /// <summary>
        /// Gathers kop information and depending on the data which was build by the kop an appropriate display string will be chosen:
        /// 1. If the kop was built by the KopBuilder the author will be chosen from the kop build information.
        /// 2. Else if the description (XML) was created by the KopBuilder the author will be reused if there is no other author available in the kop build information.This only happens for example when a .zip file was used as an artifact.
        /// 3. If neither the KopBuilder created the description (XML) nor the data files not_available will be returned unless there is no kop build information available. In this case the author of the description (XML) will be used if available.
        /// </summary>
        /// <param name="optionDescription">The option description of the specified option.</param>
        /// <param name="metadataCustomer">The customer written in the metadata.xml for the specified option.</param>
        /// <returns>An appropriate display string for the author.</returns>
        public static string GetDisplayedCreator(this IOptionDescription optionDescription, string metadataCustomer)
        {
            // "N/A" is the default text shown when no creator can be determined.
            return GetDisplayedCreator(optionDescription, metadataCustomer, "N/A");
        }

        /// <summary>
        /// Gathers kop information and depending on the data which was build by the kop an appropriate display string will be chosen:
        /// 1. If the kop was built by the KopBuilder the author will be chosen from the kop build information.
        /// 2. Else if the description (XML) was created by the KopBuilder the author will be reused if there is no other author available in the kop build information.This only happens for example when a .zip file was used as an artifact.
        /// 3. If neither the KopBuilder created the description (XML) nor the data files not_available will be returned unless there is no kop build information available. In this case the author of the description (XML) will be used if available.
        /// </summary>
        /// <param name="optionDescription">The option description of the specified option.</param>
        /// <param name="metadataCustomer">The customer written in the metadata.xml for the specified option.</param>
        /// <param name="notAvailableDisplayText">The text which should be displayed when the creator is not available.</param>
        /// <returns>An appropriate display string for the author.</returns>
        public static string GetDisplayedCreator(this IOptionDescription optionDescription, string metadataCustomer, string notAvailableDisplayText)
        {
            // Without properties neither the creator nor the kop information can be read, so the
            // fallback text is returned at once.
            if (optionDescription == null || optionDescription.PropertiesRoot == null)
            {
                // if the options description could not be found the simple creator should be used.
                return notAvailableDisplayText;
            }

            string creator = OptionPropertiesRoot.GetCreator(optionDescription);
            KopFileInformation kopInfo = OptionPropertiesRoot.GetKopFileInformation(optionDescription);
            // Both flags are false when there is no kop information, so the later branches cover
            // the non-kop cases.
            bool descriptionBuildByKopBuilder = kopInfo != null && kopInfo.CreationTool.Tool.Equals(KopFileTool.KopFileBuilder);
            bool dataFilesBuildByKopBuilder = kopInfo != null && kopInfo.LastModifiedTool.Tool.Equals(KopFileTool.KopFileBuilder);

            // Only when both description and data files come from the kop builder is the stored
            // creator trusted as is.
            if (descriptionBuildByKopBuilder && dataFilesBuildByKopBuilder)
            {
                // in this case it is garanteed that the data files and the description files are build by the kop builder. Because <Creator> is not using a fixed enumeration value exist also @"BelneVel Gmbh" and @"LANDALIA". To make sure else conditions do not return true for this two cases they are checked explicite.
                if (!string.IsNullOrEmpty(creator))
                {
                    return creator;
                }

                return @"BelneVel GmbH";
            }

            // With no customer in the metadata and a description not from the kop builder, the
            // description's creator is shown unless it names LANDALIA.
            if (!descriptionBuildByKopBuilder && string.IsNullOrEmpty(metadataCustomer) && !string.IsNullOrEmpty(creator))
            {
                // this setup happens for example if a .zip file will be used instead of a .kop file.
                return creator.ContainsLandalia() ? notAvailableDisplayText : creator;
            }

            // From here on the metadata customer decides; an empty one gives the fallback text.
            if (string.IsNullOrEmpty(metadataCustomer))
            {
                return notAvailableDisplayText;
            }

            // A LANDALIA customer is replaced by a non-LANDALIA creator if one exists, otherwise
            // by the tool that last modified the kop.
            if (metadataCustomer.ContainsLandalia())
            {
                if (string.IsNullOrEmpty(creator) && kopInfo == null)
                {
                    // the metadata.xml file contains @"LANDALIA" as customer information and the files of the optiondescription are not build by the kop.
                    return notAvailableDisplayText;
                }
                else
                {
                    if (!string.IsNullOrEmpty(creator))
                    {
                        if (!creator.ContainsLandalia())
                        {
                            // a creator was set which is not @"LANDALIA".
                            return creator;
                        }
                    }
                }

                if (kopInfo == null)
                {
                    // the description xml file was created by the KUKAs or someone else with another process. It seems that a creator is set that is not @"LANDALIA" either the metadata.xml contained the @"LANDALIA" as creator information.
                    return notAvailableDisplayText;
                }
                else
                {
                    KopFileToolInformation kopBuilder = kopInfo.LastModifiedTool;
                    // Result has the form "<tool> <version>" from the last-modifying tool.
                    return string.Format("{0} {1}", kopBuilder.Tool, kopBuilder.Version);
                }
            }

            // Any other customer name is shown unchanged.
            return metadataCustomer;
        }

        /// <summary>
        /// Gets all dependent options which belongs to a specified option and stores it in a list.
        /// </summary>
        /// <param name="optionDescription">The option description of the option to get the dependent options from.</param>
        /// <param name="options">The option descriptions of the options that should be checked for dependencies.</param>
        /// <returns>List of IOptionDescription objects containing the OptionDescription of each dependent option.</returns>
        public static IEnumerable<IOptionDescription> GetAllLevelsDependentOptions(this IOptionDescription optionDescription, IEnumerable<IOptionDescription> options)
        {
            List<IOptionDescription> dependentOptions = new List<IOptionDescription>();

            // The input is materialised once so the recursion does not enumerate the source again.
            var optionDescriptions = options as IList<IOptionDescription> ?? options.ToList();
            CollectAllLevelsDependentOptions(optionDescription, optionDescriptions, dependentOptions, new HashSet<IOptionDescription> { optionDescription });

            return dependentOptions;
        }

        /// <summary>
        /// Adds each option depending on the specified option, and recursively its dependents, once to the result list.
        /// </summary>
        /// <param name="optionDescription">The option to get the dependent options from.</param>
        /// <param name="optionDescriptions">The options that should be checked for dependencies.</param>
        /// <param name="dependentOptions">The list receiving the dependent options.</param>
        /// <param name="visited">The options already handled.</param>
        private static void CollectAllLevelsDependentOptions(IOptionDescription optionDescription, IList<IOptionDescription> optionDescriptions, List<IOptionDescription> dependentOptions, HashSet<IOptionDescription> visited)
        {
            foreach (var levelOption in optionDescriptions)
            {
                if (levelOption.GetSupportedOptionDependencies().FirstOrDefault(x => x.Identifier == optionDescription.Identifier) != null && visited.Add(levelOption))
                {
                    dependentOptions.Add(levelOption);
                    // Recursion collects options depending on dependents too; each option is
                    // handled only once, so shared paths and cycles are visited a single time.
                    CollectAllLevelsDependentOptions(levelOption, optionDescriptions, dependentOptions, visited);
                }
            }
        }

        /// <summary>
        /// Gets all FileManipulations and FileUpdateActions from the specified option and maps them on a <see cref="DependencyFileInfoContainer{T}"/>.
        /// These DependencyFileInfoContainers get categorized and sorted by its DependingOption attribute.
        /// </summary>
        /// <typeparam name="T">The type of the generics. Which could be FileManipulation or FileUpdateAction.</typeparam>
        /// <param name="optionDescription">The option whose file changes should be found.</param>
        /// <returns>All found FileManipulations and FileUpdateActions mapped in containers.</returns>
        public static IList<DependencyFileInfoContainer<T>> GetAllFileChangesManipulations<T>(this IOptionDescription optionDescription)
        {
            var containersContainingFileChanges = new List<DependencyFileInfoContainer<T>>();
            var dependencyFileInfoBuilder = new DependencyFileInfoBuilder();

            var manipulationsSortedByDependingOption =
                new List<IGrouping<string, T>>();

            // The obsolete accessors return lists typed to T only through these casts; for any
            // other T the list stays empty here.
            if (typeof(T) == typeof(Interfaces.FileManipulation.FileManipulation))
            {
                manipulationsSortedByDependingOption =
                (optionDescription.GetFileManipulations() as List<T>)
                .GroupBy(manipulation => (manipulation as Interfaces.FileManipulation.FileManipulation)?.DependingOption).ToList();
            }

            if (typeof(T) == typeof(FileUpdateAction))
            {
                manipulationsSortedByDependingOption =
                    (optionDescription.GetFileUpdateActions() as List<T>)
                    .GroupBy(manipulation => (manipulation is FileUpdateAction) == false ? null : string.Empty).ToList();
            }

            foreach (IGrouping<string, T> dependingOption in manipulationsSortedByDependingOption)
            {
                List<T> manipulations = dependingOption.ToList();
                foreach (T manipulation in manipulations)
                {
                    // Base entries are built with no controller type and an empty version, so they
                    // are not tied to one platform.
                    containersContainingFileChanges.Add(
                        dependencyFileInfoBuilder.BuildDependencyFileInfoContainerFromDependingControllerAndDependingOption(
                            manipulation,
                            ControllerType.None,
                            string.Empty,
                            dependingOption.Key));
                }
            }

            // Platform-specific entries follow the base ones, each carrying its platform's
            // controller type and version.
            containersContainingFileChanges.AddRange(GetDependencyFileInfoContainerForPlatformObjects<T>(optionDescription));
            return containersContainingFileChanges;
        }

        /// <summary>
        /// Checks if the option is a landalia controller option.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <returns>A boolean value indicating whether the specified option description describes a landalia controller option.</returns>
        public static bool IsLandaliaControllerOption(this IOptionDescription optionDescription)
        {
            if (optionDescription == null || optionDescription.PropertiesRoot == null)
            {
                return false;
            }

            // The built-in flag defaults to false when the property is absent.
            return optionDescription.PropertiesRoot.GetValue(BuiltInOptionIdentifier, false);
        }

        /// <summary>
        /// Checks if the specified string contains "LANDALIA".
        /// </summary>
        /// <param name="text">The string.</param>
        /// <returns>A boolean value indicating whether the string contains "LANDALIA".</returns>
        private static bool ContainsLandalia(this string text)
        {
            // Ignores case, so "Landalia" or "landalia" also match.
            return text.IndexOf("LANDALIA", 0, StringComparison.InvariantCultureIgnoreCase) > -1;
        }

        /// <summary>
        /// Gets the dependency <see cref="DependencyFileInfoContainer{T}"/> for platform objects for the specified option.
        /// </summary>
        /// <typeparam name="T">The type of the generics. Which could be FileManipulation or FileUpdateAction.</typeparam>
        /// <param name="optionDescription">The option description.</param>
        /// <returns>The dependency file info containers for the specified option.</returns>
        /// <exception cref="NotSupportedException">An exception if the specified type is not supported.</exception>
        private static List<DependencyFileInfoContainer<T>> GetDependencyFileInfoContainerForPlatformObjects<T>(
            this IOptionDescription optionDescription)
        {
            var dependencyFileInfoContainers = new List<DependencyFileInfoContainer<T>>();
            var dependencyFileInfoBuilder = new DependencyFileInfoBuilder();
            
            // Options without a "PlatformObjects" node contribute no platform entries.
            var platformObjectNode = optionDescription.PropertiesRoot.GetNode("PlatformObjects");
            if (platformObjectNode == null)
            {
                return dependencyFileInfoContainers;
            }

            foreach (var platform in platformObjectNode.Nodes)
            {
                var platformName = platform.ToString();
                // Each child node under "PlatformObjects" names one platform; its full path is
                // used to read that platform's own changes.
                var fullNodePath = StringExtensions.PathCombine(new[] { "PlatformObjects", platformName });
                var platformNode = optionDescription.PropertiesRoot.GetNode(fullNodePath);
                ControllerType controllerType = platformNode.GetValue<ControllerType>("ControllerType");
                string controllerVersion = platformNode.GetValue<string>("ControllerVersion");

                var manipulationsSortedByDependingOption =
                new List<IGrouping<string, T>>();

                if (typeof(T) == typeof(Interfaces.FileManipulation.FileManipulation))
                {
                    manipulationsSortedByDependingOption =
                    (FileManipulationAccessor.GetFileManipulations(optionDescription, fullNodePath) as List<T>)
                        .GroupBy(manipulation => (manipulation as Interfaces.FileManipulation.FileManipulation)?.DependingOption).ToList();
                }
                else if (typeof(T) == typeof(FileUpdateAction))
                {
                    manipulationsSortedByDependingOption =
                    (FileUpdateActionAccessor.GetFileUpdateActions(optionDescription, fullNodePath) as List<T>)
                    .GroupBy(manipulation => (manipulation is FileUpdateAction) == false ? null : string.Empty).ToList();
                }
                else
                {
                    // Unlike the base lookup, an unsupported T throws here, and only when at least
                    // one platform node exists.
                    throw new NotSupportedException("Type {0} is not supported".FormatInvariant(typeof(T)));
                }

                foreach (var dependingOption in manipulationsSortedByDependingOption)
                {
                    List<T> manipulations = dependingOption.ToList();
                    foreach (var manipulation in manipulations)
                    {
                        dependencyFileInfoContainers.Add(
                            dependencyFileInfoBuilder.BuildDependencyFileInfoContainerFromDependingControllerAndDependingOption(
                                manipulation,
                                controllerType,
                                controllerVersion,
                                dependingOption.Key));
                    }
                }
            }

            return dependencyFileInfoContainers;
        }
    }
}
