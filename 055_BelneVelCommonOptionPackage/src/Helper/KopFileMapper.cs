/*
 * Converts an option package's in-memory model into a tree of metadata objects rooted in
 * KopFileMetadata. MapKopFileToKopFileMetaData is the entry point: it walks the package's
 * dependencies, platform dependencies, either-option dependencies, file manipulations, file update
 * actions, templates, delete entries and external tools, handing each to a mapper here. Each
 * mapper first converts the object with an ObjectMapper for that type pair and then fills nested
 * collections and derived paths itself. File manipulation and update action containers are grouped
 * by their dependency node data. Groups carrying a platform dependency are wrapped in a platform
 * entry, and their relative paths get a formatted platform segment spliced in after the root
 * folder name. The class is static and keeps no state beyond the two root folder constants shared
 * by path building and path rewriting.
 */
#region Using Directives

using System.Collections.Generic;
using System.IO;
using System.Linq;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Helper.ObjectMapper;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfo.Templates;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;

#endregion

namespace BelneVel.Common.OptionPackage.Helper {
    /// <summary>
    /// Helper for mapping the kernel object into a ser/deser validated file.
    /// </summary>
    public static class KopFileMapper {
        /// <summary>
        /// Root folder that begins every control file and additional file path built in
        /// MapFileManipulationActionMetadata. InsertPlatformDependentPath searches for this same
        /// text to splice in the platform segment, so both uses depend on it holding one value.
        /// </summary>
        private const string FileManipulationRootDirectory = "FileManipulations";
        /// <summary>
        /// Root folder that begins each update action path built in
        /// MapFileUpdateActionsToFileUpdateActionsMetadata, and the text searched for when a
        /// platform segment is inserted into those paths.
        /// </summary>
        private const string FileUpdateActionRootDirectory = "FileUpdateActions";

        /// <summary>
        /// Maps a dependency to a dependency meta data
        /// </summary>
        /// <param name="dependency">dependency to map</param>
        /// <returns>dependency meta data</returns>
        public static DependencyMetaData MapDependencyToDependencyMetaData(Dependency dependency) {
            var mapConfig = new ObjectMapper<Dependency, DependencyMetaData>();
            var dependencymetaData = mapConfig.Map(dependency);
            // After the ObjectMapper pass, each version is converted separately and appended to
            // the Versions list of the mapped result.
            foreach (var version in dependency.Versions) {
                var versionMetaData = MapVersionToVersionMetaData(version);
                dependencymetaData.Versions.Add(versionMetaData);
            }

            return dependencymetaData;
        }

        /// <summary>
        /// Maps an either option dependency into a ser/deser validated meta model format
        /// </summary>
        /// <param name="eitherOptionDependency">either option dependency</param>
        /// <returns>dependency meta data</returns>
        public static DependencyMetaData MapEitherOptionDependencyToDependencyMetaData(EitherOptionDependency eitherOptionDependency) {
            // The result is marked EitherOption and the alternatives go into Options, not
            // Versions, so a reader can tell the alternatives apart from a plain dependency's
            // versions.
            var dependencyMetaData = new DependencyMetaData {
                DependencyType = DependencyType.EitherOption
            };

            // Each alternative keeps its own versions through
            // MapDependencyToDependencyOptionMetaData.
            foreach (var dependency in eitherOptionDependency.Dependencies) {
                dependencyMetaData.Options.Add(MapDependencyToDependencyOptionMetaData(dependency));
            }

            return dependencyMetaData;
        }

        /// <summary>
        /// Maps extended file manipulations to base file manipulation metadata
        /// </summary>
        /// <param name="extendedFileManipulations">extended file manipulations</param>
        /// <returns>base file manipulation metadata</returns>
        public static List<BaseFileManipulationMetadata> MapExtendedFileManipulationsToBaseFileManipulationMetadata(IEnumerable<DependencyFileInfoContainer<FileManipulation>> extendedFileManipulations) {
            var baseFileManipulationMetadatas = new List<BaseFileManipulationMetadata>();
            // Containers whose node data collections compare equal under
            // DependencyNodeDataComparer share one group. Ordering by Key.Count places groups with
            // fewer node data entries first, so a group with no node data comes before one holding
            // a single platform entry.
            var groupedContainers = extendedFileManipulations.GroupBy(container => container.DependencyFileInfo.DependencyNodeDatas, new DependencyNodeDataComparer())
                                                             .OrderBy(grouping => grouping.Key.Count);
            PlatformFileManipulationMetaData platformFileManipulationMetaData = null;
            foreach (var groupedContainer in groupedContainers) {
                var metadata = new List<FileManipulationMetaData>();
                // Reset per group so a platform wrapper built for an earlier group is not added
                // again when a later group has no platform dependency.
                platformFileManipulationMetaData = null;
                metadata.AddRange(groupedContainer.ToList().Select(extendedFileInfoContainer => MapFileManipulationToFileManipulationMetaData(extendedFileInfoContainer.ReferenceClass)));
                // The platform entry is read from the group key, and First takes the earliest
                // PlatformDependencyNodeData if the key holds several.
                if (groupedContainer.Any(container => container.DependencyFileInfo.DependencyNodeDatas.OfType<PlatformDependencyNodeData>().Any())) {
                    var platformDependencyNodeData = groupedContainer.Key.OfType<PlatformDependencyNodeData>().First();
                    // Rewrites the control file and additional file paths of every action before
                    // they are wrapped, so they point into a platform-specific subfolder.
                    AdjustActionFilesForDependency(metadata, platformDependencyNodeData);
                    platformFileManipulationMetaData = new PlatformFileManipulationMetaData {
                        TargetPlatform = platformDependencyNodeData.ControllerType,
                        TargetVersion = platformDependencyNodeData.Version
                    };
                    platformFileManipulationMetaData.FileManipulations.AddRange(metadata);
                }
                // A platform group becomes one wrapper entry holding all its manipulations, while
                // any other group adds each FileManipulationMetaData directly. The returned list
                // therefore mixes both kinds, and Cast needs FileManipulationMetaData to be a
                // BaseFileManipulationMetadata or it throws.
                if (platformFileManipulationMetaData != null) {
                    baseFileManipulationMetadatas.Add(platformFileManipulationMetaData);
                }
                else {
                    baseFileManipulationMetadatas.AddRange(metadata.Cast<BaseFileManipulationMetadata>());
                }
            }

            return baseFileManipulationMetadatas;
        }

        /// <summary>
        /// Maps extended file update actions to base file update actions metadata
        /// </summary>
        /// <param name="extendedFileUpdateActions">extended file update actions</param>
        /// <returns>base file update action metadata</returns>
        public static List<BaseFileUpdateActionMetadata> MapExtendedFileUpdateActionsToBaseFileUpdateActionsMetadata(IEnumerable<DependencyFileInfoContainer<FileUpdateAction>> extendedFileUpdateActions) {
            var baseFileUpdateActionMetadatas = new List<BaseFileUpdateActionMetadata>();
            // Same grouping and ordering as for file manipulations, but each update action carries
            // only one Path to rewrite.
            var groupedContainers = extendedFileUpdateActions.GroupBy(container => container.DependencyFileInfo.DependencyNodeDatas, new DependencyNodeDataComparer())
                                                             .OrderBy(grouping => grouping.Key.Count);
            PlatformFileUpdateActionMetaData platformFileUpdateActionMetaData = null;
            foreach (var groupedContainer in groupedContainers) {
                var metadata = new List<FileUpdateActionsMetadata>();
                platformFileUpdateActionMetaData = null;
                metadata.AddRange(
                    groupedContainer.ToList()
                                    .Select(extendedFileInfoContainer => MapFileUpdateActionsToFileUpdateActionsMetadata(extendedFileInfoContainer.ReferenceClass)));
                if (groupedContainer.Any(container => container.DependencyFileInfo.DependencyNodeDatas.OfType<PlatformDependencyNodeData>().Any())) {
                    var platFormDependency = groupedContainer.Key.OfType<PlatformDependencyNodeData>().First();
                    // Each path gains the platform segment after the root folder. For example,
                    // FileUpdateActions\Name becomes FileUpdateActions joined with the formatted
                    // node data and then Name.
                    metadata.ForEach(updateAction => updateAction.Path = InsertPlatformDependentPath(updateAction.Path, FileUpdateActionRootDirectory, platFormDependency));
                    platformFileUpdateActionMetaData = new PlatformFileUpdateActionMetaData {
                        TargetPlatform = platFormDependency.ControllerType,
                        TargetVersion = platFormDependency.Version
                    };
                    platformFileUpdateActionMetaData.FileUpdateActions.AddRange(metadata);
                }
                // Platform groups add one wrapper entry, and the other groups add their update
                // actions individually to the same flat list.
                if (platformFileUpdateActionMetaData != null) {
                    baseFileUpdateActionMetadatas.Add(platformFileUpdateActionMetaData);
                }
                else {
                    baseFileUpdateActionMetadatas.AddRange(metadata.Cast<BaseFileUpdateActionMetadata>());
                }
            }

            return baseFileUpdateActionMetadatas;
        }

        /// <summary>
        /// Maps a file manipulation to a file manipulation metadata
        /// </summary>
        /// <param name="fileManipulation">file manipulation</param>
        /// <returns>file manipulation metadata</returns>
        public static FileManipulationMetaData MapFileManipulationToFileManipulationMetaData(FileManipulation fileManipulation) {
            var mapConfig = new ObjectMapper<FileManipulation, FileManipulationMetaData>();
            var fileManipulationMetaData = mapConfig.Map(fileManipulation);
            // Starts false and is switched on, never back off, if any action reports recursive
            // search. A single recursive action is therefore enough to flag the whole
            // manipulation.
            fileManipulationMetaData.IsRecursiveSearch = false;

            foreach (var fileManipulationAction in fileManipulation.Actions) {
                // it is enough to set IsRecursiveSearch once because it applies to all actions 
                if (fileManipulationAction.GetIsRecursiveSearch()) {
                    fileManipulationMetaData.IsRecursiveSearch = true;
                }

                // The parent manipulation is passed along because the action's file paths are
                // built from the parent's escaped name.
                var fileManipulationActionMetaData = MapFileManipulationActionMetadata(fileManipulation, fileManipulationAction);
                fileManipulationMetaData.Actions.Add(fileManipulationActionMetaData);
            }

            return fileManipulationMetaData;
        }

        /// <summary>
        /// Maps the Kernel object of a native KOP (option package) into a ser/deser validated meta model format
        /// </summary>
        /// <param name="optionPackage">kernel base object KOP (option package)</param>
        /// <returns>ser/deser validated meta model object</returns>
        public static KopFileMetadata MapKopFileToKopFileMetaData(IOptionPackage optionPackage) {
            var kopFileMetadata = new KopFileMetadata();
            // The option description's AllDependencies list is passed through
            // DependencyManager.GetDependencies, and each Dependency it returns is mapped as a
            // normal dependency.
            var allDependencies = DependencyManager.GetDependencies(optionPackage.OptionDescription.AllDependencies.ToList());
            // first map normal dependencies
            foreach (var dependency in allDependencies) {
                var dependencyMetaData = MapDependencyToDependencyMetaData(dependency);

                // this is to much information for KOP --> the DependencyMetaData class is used more often and we can not remove Options from it since this is the only kop relevant information in the complete class
                dependencyMetaData.Options = null;
                // ignoredependencyinwovoptionmanagement is unusual for dependencies
                if (dependency.DependencyType == default(DependencyType)) {
                    // For dependencies with the default DependencyType the flag is cleared to
                    // null, while other types keep whatever the mapping produced.
                    dependencyMetaData.IgnoreDependencyInWoVOptionManagement = null;
                }
                kopFileMetadata.Dependencies.Add(dependencyMetaData);
            }

            // now platform dependencies
            foreach (var platformDependency in optionPackage.PlatformDependencies) {
                // Platform dependencies are kept in their own PlatformDependencies list and do not
                // appear in Dependencies.
                var platformDependencyMetaData = MapPlatformDependencyToPlatformDependencyMetaData(platformDependency);

                kopFileMetadata.PlatformDependencies.Add(platformDependencyMetaData);
            }

            // and then either option dependencies
            foreach (var eitherOptionDependency in optionPackage.EitherOptionDependencies) {
                var eitherOptionDependencyMetaData = MapEitherOptionDependencyToDependencyMetaData(eitherOptionDependency);

                // this is to much information for KOP --> the EitherOptionDependencyMetaData class is used more often and we can not remove information from since it is the only kop relevant information in the complete class
                eitherOptionDependencyMetaData.Versions = null;
                // Either-option entries lose both Versions and the flag, keeping only their
                // Options. They are appended to the same Dependencies list as the normal
                // dependencies, after them, and are distinguished by DependencyType EitherOption.
                eitherOptionDependencyMetaData.IgnoreDependencyInWoVOptionManagement = null;

                kopFileMetadata.Dependencies.Add(eitherOptionDependencyMetaData);
            }
            // Both collections come from the grouping mappers above, so platform-bound entries
            // arrive already wrapped, with their paths rewritten.
            kopFileMetadata.FileManipulations = MapExtendedFileManipulationsToBaseFileManipulationMetadata(optionPackage.FileManipulationContainers);
            kopFileMetadata.FileUpdateActions = MapExtendedFileUpdateActionsToBaseFileUpdateActionsMetadata(optionPackage.FileUpdateActionContainers);

            foreach (var template in optionPackage.Templates) {
                var templateMetaData = MapTemplateToTemplateMetaData(template, optionPackage.TemplatesDirectory);
                kopFileMetadata.Templates.Add(templateMetaData);
            }

            kopFileMetadata.OptionInstallationType = optionPackage.OptionInstallationType;
            // Delete entries are converted by FileDeleteMetaDataConverter rather than by a mapper
            // here.
            kopFileMetadata.FileDeleteMetaData = FileDeleteMetaDataConverter.ConvertToFileDeleteMetaData(optionPackage.FilePathDeleteContainers);
            kopFileMetadata.ForceColdBootOnInstallation = optionPackage.ForceColdBootOnInstallation;
            kopFileMetadata.HasCodeGenerator = optionPackage.HasCodeGenerator;
            // GenerateMd5 is read from the package's MetaData object, unlike the neighbouring
            // flags, which are read from the package itself.
            kopFileMetadata.GenerateMd5 = optionPackage.MetaData.GenerateMd5;
            kopFileMetadata.RestoreUserFilesAfterKssUpdate = optionPackage.RestoreUserFilesAfterKssUpdate;

            // The explicit ExternalToolMetaData type in the loop casts each element as it is read,
            // and the same objects are added to the result rather than copies made here.
            foreach (ExternalToolMetaData externalToolMetaData in optionPackage.KopConfigurationContainer.ExternalTools) {
                kopFileMetadata.ExternalTools.Add(externalToolMetaData);
            }

            return kopFileMetadata;
        }

        /// <summary>
        /// Maps a platform dependency into a ser/deser validated meta model format
        /// </summary>
        /// <param name="platformDependency">platform dependency</param>
        /// <returns>platformdependency meta data</returns>
        public static PlatformDependencyMetaData MapPlatformDependencyToPlatformDependencyMetaData(PlatformDependency platformDependency) {
            var mapConfig = new ObjectMapper<PlatformDependency, PlatformDependencyMetaData>();
            var platformDependencyMetaData = mapConfig.Map(platformDependency);

            // Enum.Parse matches the platform string to a ControllerType member name,
            // case-sensitively. A string matching no member throws ArgumentException, and a null
            // string throws ArgumentNullException.
            platformDependencyMetaData.TargetPlatform = (ControllerType)System.Enum.Parse(typeof(ControllerType), platformDependency.TargetPlatform);

            foreach (var dependency in platformDependency.Dependencies) {
                // Uses MapDependencyDescriptionToDependencyMetaData, which copies DependencyType
                // explicitly, and then clears Options as the top-level dependency mapping does.
                var dependencyMetaData = MapDependencyDescriptionToDependencyMetaData(dependency);
                // this is to much information for KOP --> the DependencyMetaData class is used more often and we can not tell remove information from since it is the only kop relevant information in the complete class
                dependencyMetaData.Options = null;
                platformDependencyMetaData.Dependencies.Add(dependencyMetaData);
            }

            return platformDependencyMetaData;
        }

        /// <summary>
        /// Maps a template into a ser/deser validated meta model format
        /// </summary>
        /// <param name="template">template</param>
        /// <param name="templates">the templates option package directory</param>
        /// <returns>templatemetadata  meta data</returns>
        public static TemplateMetaData MapTemplateToTemplateMetaData(Template template, IOptionPackageDirectory templates) {
            var mapConfig = new ObjectMapper<Template, TemplateMetaData>();
            var templateMetaData = mapConfig.Map(template);
            // The lookup may return null, in which case the template is mapped with no additional
            // files.
            var templateDirectory = TemplatesHelper.GetTemplateDirectory(templates, template);
            if (templateDirectory != null) {
                foreach (var additionalFile in templateDirectory.Files) {
                    // The MapConfig pairs AdditionalFileMetaData.Path with
                    // IOptionPackageFile.PathInKop, whose names differ, so the path is taken from
                    // the file's location in the KOP.
                    var additionalFileMapConfig = new ObjectMapper<IOptionPackageFile, AdditionalFileMetaData> {
                        MapConfigs = {
                                         new MapConfig(nameof(AdditionalFileMetaData.Path), nameof(IOptionPackageFile.PathInKop))
                                     }
                    };
                    var additionalFilesMetaData = additionalFileMapConfig.Map(additionalFile);
                    templateMetaData.Files.Add(additionalFilesMetaData);
                }
            }

            return templateMetaData;
        }

        /// <summary>
        /// Mutates the passed metadata in place: every action's control file and every additional
        /// file path is rewritten with the same platform segment.
        /// </summary>
        private static void AdjustActionFilesForDependency(IEnumerable<FileManipulationMetaData> fileManipulationMetaDatas,
                                                           PlatformDependencyNodeData platformDependencyNodeData) {
            foreach (var fileManipulationMetaData in fileManipulationMetaDatas) {
                foreach (var actionMetaData in fileManipulationMetaData.Actions) {
                    actionMetaData.ControlFile = InsertPlatformDependentPath(actionMetaData.ControlFile, FileManipulationRootDirectory, platformDependencyNodeData);
                    foreach (var additionalFileMetaData in actionMetaData.Files) {
                        additionalFileMetaData.Path = InsertPlatformDependentPath(additionalFileMetaData.Path, FileManipulationRootDirectory, platformDependencyNodeData);
                    }
                }
            }
        }

        /// <summary>
        /// string.Replace substitutes every occurrence of the identifier, and a path without it is
        /// returned unchanged. For example, FileManipulations\A\B\B becomes FileManipulations
        /// joined with the formatted node data string and then A\B\B, using the platform's
        /// directory separator.
        /// </summary>
        private static string InsertPlatformDependentPath(string original, string identifier, PlatformDependencyNodeData platformDependencyNodeData) {
            return original.Replace(identifier, Path.Combine(identifier, DependencyNodeDataFormatter.ToFormattedDependencyNodeDataString(platformDependencyNodeData, true)));
        }

        private static DependencyMetaData MapDependencyDescriptionToDependencyMetaData(Dependency dependency) {
            var mapConfig = new ObjectMapper<Dependency, DependencyMetaData>();
            var dependencymetaData = mapConfig.Map(dependency);
            // DependencyType is assigned explicitly after the mapper pass, so the result carries
            // the source value whatever the mapper transfers. This matters for platform dependency
            // entries.
            dependencymetaData.DependencyType = dependency.DependencyType;
            foreach (var dependencyVersion in dependency.Versions) {
                var version = MapDependencyVersionToDependencyVersionMetaData(dependencyVersion);
                dependencymetaData.Versions.Add(version);
            }
            return dependencymetaData;
        }

        /// <summary>
        /// Builds one alternative of an either-option dependency, copying its versions into the
        /// option's own Versions list.
        /// </summary>
        private static DependencyOptionMetaData MapDependencyToDependencyOptionMetaData(Dependency dependency) {
            var mapConfig = new ObjectMapper<Dependency, DependencyOptionMetaData>();
            var dependencymetaData = mapConfig.Map(dependency);
            foreach (var version in dependency.Versions) {
                var versionMetaData = MapDependencyVersionToDependencyVersionMetaData(version);
                dependencymetaData.Versions.Add(versionMetaData);
            }

            return dependencymetaData;
        }

        /// <summary>
        /// Version conversion used for either-option alternatives and for dependencies inside
        /// platform dependencies.
        /// </summary>
        private static DependencyVersionMetaData MapDependencyVersionToDependencyVersionMetaData(DependencyVersion version) {
            var mapConfig = new ObjectMapper<DependencyVersion, DependencyVersionMetaData>();
            var versionMetaData = mapConfig.Map(version);
            return versionMetaData;
        }

        private static FileManipulationActionMetaData MapFileManipulationActionMetadata(FileManipulation fileManipulation, FileManipulationAction fileManipulationAction) {
            var mapConfig = new ObjectMapper<FileManipulationAction, FileManipulationActionMetaData>();
            var fileManipulationActionMetaData = mapConfig.Map(fileManipulationAction);

            // These values come from Get accessor methods on the action rather than from
            // properties, so they are set explicitly after the mapper pass.
            fileManipulationActionMetaData.Condition = fileManipulationAction.GetCondition();
            fileManipulationActionMetaData.AdditionalParameter = fileManipulationAction.GetAdditionalParameter();
            fileManipulationActionMetaData.OldFile = fileManipulationAction.GetOldFile();
            fileManipulationActionMetaData.UpgradeFile = fileManipulationAction.GetUpgradeFile();
            fileManipulationActionMetaData.Comment = fileManipulationAction.GetComment();

            // Only the manipulation name is escaped; the action name is used as given. The control
            // file path is FileManipulations\escaped name\action name\action name, with the action
            // name serving as both folder and file name, and the additional files sit in that same
            // action folder.
            var escapedFileManipulationName = StringEscaper.EscapeSpecialChars(fileManipulation.Name);
            fileManipulationActionMetaData.ControlFile = StringExtensions.PathCombine(new[] { FileManipulationRootDirectory, escapedFileManipulationName, fileManipulationAction.Name, fileManipulationAction.Name });
            foreach (var additionalFile in fileManipulationAction.AdditionalFiles) {
                var additionalMetaData = new AdditionalFileMetaData {
                    Name = additionalFile.Name,
                    Path = StringExtensions.PathCombine(new[] { FileManipulationRootDirectory, escapedFileManipulationName, fileManipulationAction.Name, additionalFile.Name })
                };

                fileManipulationActionMetaData.Files.Add(additionalMetaData);
            }

            return fileManipulationActionMetaData;
        }

        private static FileUpdateActionsMetadata MapFileUpdateActionsToFileUpdateActionsMetadata(FileUpdateAction fileUpdateAction) {
            var mapConfig = new ObjectMapper<FileUpdateAction, FileUpdateActionsMetadata>();
            var fileUpdateActionsMetadata = mapConfig.Map(fileUpdateAction);
            // The path is FileUpdateActions joined with the action's unescaped name. For example,
            // an action named Cfg yields FileUpdateActions\Cfg on Windows.
            fileUpdateActionsMetadata.Path = StringExtensions.PathCombine(new[] { FileUpdateActionRootDirectory, fileUpdateAction.Name });
            return fileUpdateActionsMetadata;
        }

        /// <summary>
        /// Version conversion used by MapDependencyToDependencyMetaData for the package's normal
        /// dependencies.
        /// </summary>
        private static DependencyVersionMetaData MapVersionToVersionMetaData(DependencyVersion version) {
            var mapConfig = new ObjectMapper<DependencyVersion, DependencyVersionMetaData>();
            var versionMetaData = mapConfig.Map(version);
            return versionMetaData;
        }
    }
}
