/*
 * Checks an option package's file delete entries and reports each problem as a warning in one
 * OptionPackageValidationResult. Validate first checks the format of each delete path. It then
 * compares the delete paths, ignoring case, against the targets of catalog (external) files, user
 * files, file updates and file manipulations, and warns for each delete that hits a file the
 * package supplies or changes. For catalog and user files the comparison runs in two passes: one
 * for the paths GetCommonReferenceClasses returns, and one per distinct platform node data, using
 * only the files the matcher selects for that platform's version and controller type. Checks only
 * add warnings, so none of them stops the others from running.
 */
namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;
    using AtomsServices.Interfaces.FileUpdate;
    using Atoms.Device;
    using AtomsServices.OptionHandling.DependencyNode.Data;
    using AtomsServices.OptionHandling.DependencyNode.Interfaces;
    using DeploymentPackage.OptionPackage.Actions;
    using DeploymentPackage.OptionPackage.Common;
    using Properties;

    /// <summary>
    /// Validates fileDeletes in the option package.
    /// </summary>
    public class FileDeleteValidator : IOptionPackageValidator
    {
        /// <summary>
        /// Builds the display path for platform-specific deletes and turns manifest parameters and
        /// user file paths into dependency file infos.
        /// </summary>
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;
        /// <summary>
        /// Narrows dependency file infos to those that apply to a given platform version and
        /// controller type.
        /// </summary>
        private readonly IDependencyFileInformationMatcher dependencyFileInformationMatcher;

        public FileDeleteValidator(
            IDependencyFileInfoBuilder dependencyFileInfoBuilder,
            IDependencyFileInformationMatcher dependencyFileInformationMatcher)
        {
            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
            this.dependencyFileInformationMatcher = dependencyFileInformationMatcher;
        }

        /// <summary>
        /// Returns a single result that holds the warnings of every check, in the order the checks
        /// run below.
        /// </summary>
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var filePathDeleteContainers = optionPackage.FilePathDeleteContainers;
            var result = new OptionPackageValidationResult();

            var allFileDeletePaths = new List<string>();

            foreach (var filePathDeleteContainer in filePathDeleteContainers)
            {
                // A path that fails the format check is still added to allFileDeletePaths, so it
                // also takes part in the update and manipulation comparisons.
                if (!LandaliaFilePathValidator.IsFilePathValid(filePathDeleteContainer.ReferenceClass))
                {
                    // When the delete carries platform node data, the warning also includes the
                    // dependency path generated from that data, which identifies the platform
                    // entry. Otherwise only the reference class is reported.
                    if (filePathDeleteContainer.DependencyFileInfo.DependencyNodeDatas.OfType<PlatformDependencyNodeData>().Any())
                    {
                        var fileTargetPath =
                            dependencyFileInfoBuilder.GenerateDependencyPath(
                                filePathDeleteContainer.DependencyFileInfo.DependencyNodeDatas, false);
                        result.AddWarningMessage(Resources.FilePathPlatformDeleteStringIsInvalid,
                            filePathDeleteContainer.ReferenceClass, fileTargetPath);
                    }
                    else
                    {
                        result.AddWarningMessage(Resources.FileDeletePathStringIsInvalid, filePathDeleteContainer.ReferenceClass);
                    }
                }
                // Collects every delete path, including duplicates. A path listed twice gets its
                // own warning for each occurrence in the later checks.
                allFileDeletePaths.Add(filePathDeleteContainer.ReferenceClass);
            }

            // Catalog files are checked only when the description lists them. The user file check
            // needs no such guard, because GetUserFilePaths yields nothing when there is no user
            // files directory.
            if (optionPackage.OptionDescription.ExternalFiles != null)
            {
                ValidateFileDeletesAgainstCatalogFiles(optionPackage.OptionDescription.ExternalFiles.ToList(),
                    filePathDeleteContainers, ref result);
            }

            ValidateFileDeletesAgainstUserFiles(GetUserFilePaths(optionPackage).ToList(), filePathDeleteContainers,
                ref result);

            // The update and manipulation checks use the flat list of all delete paths, with no
            // platform filtering.
            ValidateFileDeletesAgainstFileUpdates(allFileDeletePaths,
                optionPackage.FileUpdateActionContainers.Select(container => container.ReferenceClass).ToList(),
                ref result);

            ValidateFileDeletesAgainstFileManipulations(allFileDeletePaths,
                optionPackage.FileManipulationContainers.Select(container => container.ReferenceClass).ToList(),
                ref result);

            return result;
        }

        /// <summary>
        /// Maps each user file path through GetKrcTargetPathForUserFile with the KRC directory,
        /// then warns once for each delete path that equals one of the mapped paths. Returns early
        /// when there are no delete paths, which also skips enumerating userFilePaths.
        /// </summary>
        private static void ValidateUserFiles(IEnumerable<string> userFilePaths, IList<string> fileDeletePaths,
            ref OptionPackageValidationResult validationResult)
        {
            if (!fileDeletePaths.Any())
            {
                return;
            }

            var userFilePathsInKRC = new List<string>();

            foreach (var userFilePath in userFilePaths)
            {
                userFilePathsInKRC.Add(KopFileTargetProviderHelper.GetKrcTargetPathForUserFile(userFilePath, Constants.KrcDirectory));
            }

            foreach (var fileDeletePath in fileDeletePaths)
            {
                var path = fileDeletePath;
                // The comparison ignores case, so a delete path that differs from a mapped user
                // file path only in letter case still matches and gets a warning.
                if (userFilePathsInKRC.Any(fd => fd.Equals(path, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    validationResult.AddWarningMessage(Resources.InvalidUserFilesFileDelete, path);
                }
            }
        }

        /// <summary>
        /// Lazy iterator that yields the PathInKop of each file in each directory from
        /// GetAllDirectories. The caller materializes it with ToList.
        /// </summary>
        private IEnumerable<string> GetUserFilePaths(IOptionPackage optionPackage)
        {
            if (optionPackage.UserFilesDirectory == null)
            {
                yield break;
            }

            var userDirs = optionPackage.UserFilesDirectory.GetAllDirectories();
            foreach (var dir in userDirs)
            {
                foreach (var file in dir.Files)
                {
                    yield return file.PathInKop;
                }
            }
        }

        /// <summary>
        /// Works like ValidateUserFiles, except that each catalog file's path comes from building a
        /// dependency file info from its manifest ActionParameter and taking its TargetFilePath.
        /// </summary>
        private void ValidateExternalFiles(IEnumerable<IExternalFile> externalFiles, IList<string> fileDeletePaths,
            ref OptionPackageValidationResult validationResult)
        {
            if (!fileDeletePaths.Any())
            {
                return;
            }

            var externFilePaths = new List<string>();

            foreach (var externalFile in externalFiles)
            {
                externFilePaths.Add(
                    dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePath(
                            externalFile.Manifest.ActionParameter)
                        .TargetFilePath);
            }

            foreach (var fileDeletePath in fileDeletePaths)
            {
                var path = fileDeletePath;
                if (externFilePaths.Any(fd => fd.Equals(path, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    validationResult.AddWarningMessage(Resources.InvalidCatalogFilesFileDelete, path);
                }
            }
        }

        private void ValidateFileDeletesAgainstCatalogFiles(List<IExternalFile> externalFiles,
            IList<DependencyFileInfoContainer<string>> filePathDeletes, ref OptionPackageValidationResult validationResult)
        {
            // First pass compares the delete paths from GetCommonReferenceClasses with all catalog
            // files.
            var fileDeleteReferenceClasses = filePathDeletes.GetCommonReferenceClasses().ToList();
            ValidateExternalFiles(externalFiles, fileDeleteReferenceClasses, ref validationResult);

            // Adjust file dependency path of external files to use file manifest entry
            var externalFileContainers=
                dependencyFileInfoBuilder.BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths(externalFiles,
                  externalFiles.Select(x => x.Manifest.ActionParameter)).ToList();

            // Second pass: for each distinct platform node data among the deletes, only that
            // platform's delete paths are compared with the catalog files the matcher accepts for
            // its version and controller type. For example, deletes for two platforms give two
            // iterations, each with its own filtered set of catalog files.
            foreach (var platformNodeData in filePathDeletes.GetDistinctDependencyNodeData().OfType<PlatformDependencyNodeData>())
            {
                var referenceClasses =
                    filePathDeletes.GetReferenceClassesByDependencyNodeData(
                        platformNodeData);

                var matchingExternalFiles =
                    dependencyFileInformationMatcher.GetMatchingDependencyFileInformations(externalFileContainers,
                        platformNodeData.Version, platformNodeData.ControllerType);

                // The matched containers' ReferenceClass values are the external files themselves,
                // so ValidateExternalFiles derives their paths again from the manifest.
                this.ValidateExternalFiles(matchingExternalFiles.Select(x => x.ReferenceClass),
                    referenceClasses.ToList(),
                    ref validationResult);
            }
        }

        /// <summary>
        /// Warns for each delete path that equals, ignoring case, the TargetFile of any file
        /// manipulation.
        /// </summary>
        private void ValidateFileDeletesAgainstFileManipulations(IEnumerable<string> allFileDeletePaths,
            IList<AtomsServices.Interfaces.FileManipulation.FileManipulation> fileManipulations,
            ref OptionPackageValidationResult validationResult)
        {
            foreach (var fileDeletePath in allFileDeletePaths)
            {
                var pathToVaildate = fileDeletePath;
                if (fileManipulations.Select(fm => fm.TargetFile).Any(fd => fd.Equals(pathToVaildate, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    validationResult.AddWarningMessage(Resources.InvalidFileDeleteFileManipulationTarget,
                        fileDeletePath);
                }
            }
        }

        /// <summary>
        /// Warns for each delete path that equals, ignoring case, the TargetFile of any file update
        /// action.
        /// </summary>
        private void ValidateFileDeletesAgainstFileUpdates(IEnumerable<string> allFileDeletePaths,
            IList<FileUpdateAction> fileUpdateActions,
            ref OptionPackageValidationResult validationResult)
        {
            foreach (var fileDeletePath in allFileDeletePaths)
            {
                var pathToVaildate = fileDeletePath;
                if (fileUpdateActions.Select(ua => ua.TargetFile).Any(fd => fd.Equals(pathToVaildate, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    validationResult.AddWarningMessage(Resources.InvalidFileDeleteFileUpdateTarget, fileDeletePath);
                }
            }
        }

        /// <summary>
        /// Applies the same two-pass scheme as the catalog check to the user file paths.
        /// </summary>
        private void ValidateFileDeletesAgainstUserFiles(IList<string> userFilePaths,
            IList<DependencyFileInfoContainer<string>> filePathDeletes, ref OptionPackageValidationResult validationResult)
        {
            var fileDeleteReferenceClasses = filePathDeletes.GetCommonReferenceClasses().ToList();
            ValidateUserFiles(userFilePaths, fileDeleteReferenceClasses, ref validationResult);

            // Create Package File CLass for user file paths to use same comparing mechanism as used for option file deletes
            var userFileInfos = dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePaths(userFilePaths).ToList();

            // The platform pass selects user file infos by version and controller type, then
            // compares them only with the delete paths registered for that platform node data.
            foreach (var platformNodeData in filePathDeletes.GetDistinctDependencyNodeData().OfType<PlatformDependencyNodeData>())
            {
                var referenceClasses =
                    filePathDeletes.GetReferenceClassesByDependencyNodeData(
                        platformNodeData);

                // Here the matched infos' TargetFilePath values are passed in as user file paths,
                // so ValidateUserFiles maps them through GetKrcTargetPathForUserFile before
                // comparing.
                ValidateUserFiles(
                    dependencyFileInformationMatcher.GetMatchingDependencyFileInformations(userFileInfos,
                        platformNodeData.Version, platformNodeData.ControllerType)
                        .Select(x => x.TargetFilePath), referenceClasses.ToList(),
                    ref validationResult);
            }
        }       
    }
}
