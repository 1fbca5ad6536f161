using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.ComRegistry;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.Templates;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Class which provides absolute paths and methods which depends on a kop file.
    /// </summary>
    public class KopFileTargetProvider : IKopFileTargetProvider
    {
        #region fields

        /// <summary>
        /// The kop file container.
        /// </summary>
        private readonly IKopFileContainer kopFileContainer;

        /// <summary>
        /// The cpc checker.
        /// </summary>
        private readonly ILandaliaCpcChecker landaliaCpcChecker;

        /// <summary>
        /// The user file target paths provider.
        /// </summary>
        private readonly IUserFileTargetProvider userFileTargetProvider;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="KopFileTargetProvider"/> class.
        /// </summary>
        /// <param name="kopFileContainer">
        /// The kop file container.
        /// </param>
        public KopFileTargetProvider([NotNull] IKopFileContainer kopFileContainer, [NotNull] ILandaliaCpcChecker landaliaCpcChecker, [NotNull] IUserFileTargetProvider userFileTargetProvider)
        {
            if (kopFileContainer == null)
            {
                throw new ArgumentNullException("kopFileContainer");
            }

            if (landaliaCpcChecker == null)
            {
                throw new ArgumentNullException("landaliaCpcChecker");
            }

            if (userFileTargetProvider == null)
            {
                throw new ArgumentNullException("userFileTargetProvider");
            }

            this.kopFileContainer = kopFileContainer;
            this.landaliaCpcChecker = landaliaCpcChecker;
            this.userFileTargetProvider = userFileTargetProvider;
        }

        /// <summary>
        /// Gets the absolute com installation file paths.
        /// </summary>
        /// <param name="krcDirectory">
        /// The krc directory.
        /// </param>
        /// <returns>The absolute file paths.</returns>
        public IEnumerable<string> GetAbsoluteComInstallFilePaths(string krcDirectory)
        {
            // Only plain file entries are considered; other kinds of list elements are dropped by
            // the type filter.
            IEnumerable<FileElementInfo> fileElements = this.kopFileContainer.GetFileList(false).OfType<FileElementInfo>();
            var optionInstallationPath = this.kopFileContainer.OptionPackageInstallationPath;

            var comFileRegistration = this.kopFileContainer.ComRegistryConfiguration;
            if (comFileRegistration == null)
            {
                // A package without a COM registry configuration yields no paths at all, even if
                // it contains files.
                yield break;
            }

            foreach (var fileElement in fileElements)
            {
                var relativeFilePath = this.kopFileContainer.GetRelativeSourcePath(fileElement);
                if (string.IsNullOrEmpty(relativeFilePath))
                {
                    continue;
                }

                // Matching is a case-insensitive substring test, so a registered name that merely
                // contains the relative path also counts; an empty relative path was skipped
                // above, since it would match every name.
                if (comFileRegistration.FileNames.Any(x => x.ToLowerInvariant().Contains(relativeFilePath.ToLowerInvariant())))
                {
                    /* fileElement.File should be like: <Path>C:\LANDALIA\Roboter\SmartHMI\Plugins\HelloWorldPlugin.dll</Path>, so target path should be: $o_dir(C:\LANDALIA\Roboter)\SmartHMI\Plugins\HelloWorldPlugin.dll */
                    if (relativeFilePath.IndexOf('~') >= 0)
                    {
                        // Only the first segment starting with a tilde is removed; later tilde
                        // segments stay in the path. Example: "~x\SmartHMI\Plugins\A.dll" becomes
                        // "SmartHMI\Plugins\A.dll".
                        var filePathSegments = relativeFilePath.Split('\\').ToList();
                        filePathSegments.Remove(filePathSegments.FirstOrDefault(p => p.StartsWith("~")));
                        relativeFilePath = string.Join(@"\", filePathSegments.ToArray());
                    }

                    // User files do not go under the option folder but where the user file rules
                    // place them, keeping only the file name of the relative path.
                    if (relativeFilePath.StartsWith("UserFiles", StringComparison.OrdinalIgnoreCase))
                    {
                        var absoluteTargetDir = this.userFileTargetProvider.GetTargetDirectoryForUserFiles(fileElement.SourceFilePath, krcDirectory);
                        var fileName = Path.GetFileName(relativeFilePath);
                        yield return Path.Combine(absoluteTargetDir, fileName);
                    }
                    else
                    {
                        // If the relative path were rooted, Path.Combine would return it unchanged
                        // and ignore the installation path.
                        yield return Path.Combine(optionInstallationPath, relativeFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the target directory of a given file.
        /// </summary>
        /// <param name="kopFileType">
        /// The kop file type.
        /// </param>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <returns>The target directory.</returns>
        public string GetTargetDirectory(KopFileType kopFileType, FileElementInfo file, string krcDirectory)
        {
            // Plugin, Kxr, help, documentation and licence files keep the subfolders found below
            // their source folder; all other types fall back to a fixed folder per type.
            var optionInstallationPath = this.kopFileContainer.OptionPackageInstallationPath;

            switch (kopFileType)
            {
                case KopFileType.SmartHmiPlugin:
                    return GetTargetDirectory(file, optionInstallationPath, "SmartHMI", "SmartHMI");
                case KopFileType.KxrFiles:
                    return GetTargetDirectory(file, optionInstallationPath, "Kxr", "Kxr");
                case KopFileType.UserTechFiles:
                    return this.GetTargetDirectoryForUserTechFileFolders(file, optionInstallationPath);
                case KopFileType.UserFiles:
                    return this.userFileTargetProvider.GetTargetDirectoryForUserFiles(file.SourceFilePath, krcDirectory);
                case KopFileType.HelpFiles:
                    return GetTargetDirectory(file, krcDirectory, "Help", "Help");
                case KopFileType.DocumentationFiles:
                    // Documentation and licence files go to a fixed drive folder per option name
                    // rather than under the controller directory.
                    return GetTargetDirectory(file, Path.Combine(@"D:\LANDALIA_OPT", this.kopFileContainer.OptionName), "DOC", "DOC");
                case KopFileType.LicenseFiles:
                    return GetTargetDirectory(file, Path.Combine(@"D:\LANDALIA_OPT", this.kopFileContainer.OptionName), "LICENSE", "LICENSE");
                default:
                    // Types not handled above and not known to the common lookup throw
                    // ArgumentOutOfRangeException there.
                    return this.GetTargetDirectoryCommon(kopFileType, krcDirectory, optionInstallationPath);
            }
        }

        /// <summary>
        /// Gets the target directory of a given file.
        /// </summary>
        /// <param name="kopFileType">
        /// The kop file type.
        /// </param>
        /// <returns>The target directory.</returns>
        public string GetTargetDirectory(KopFileType kopFileType) => this.GetTargetDirectory(kopFileType, null);

        public string GetTargetDirectory(KopFileType kopFileType, string krcDirectory)
        {
            var optionName = this.kopFileContainer.OptionName;
            var optionInstallationPath = this.kopFileContainer.OptionPackageInstallationPath;

            switch (kopFileType)
            {
                case KopFileType.SmartHmiPlugin:
                    // Unlike the per-file overload, this one puts the option name between the
                    // installation path and the "SmartHMI" or "Kxr" folder.
                    return StringExtensions.PathCombine(optionInstallationPath, optionName, "SmartHMI");
                case KopFileType.KxrFiles:
                    return StringExtensions.PathCombine(optionInstallationPath, optionName, "Kxr");
                default:
                    return this.GetTargetDirectoryCommon(kopFileType, krcDirectory, optionInstallationPath);
            }
        }

        /// <summary>
        /// Gets the template definitions.
        /// </summary>
        /// <param name="krcDirectory">
        /// The krc installation path.
        /// </param>
        /// <returns>
        /// A list of <see cref="TemplateActionDefinition"/>.
        /// </returns>
        public IEnumerable<TemplateActionDefinition> GetTemplateActionDefinitions(string krcDirectory)
        {
            var installationAction = this.kopFileContainer.InstallationAction;
            var companionDataTemplates = this.kopFileContainer.GetTemplates();

            // A null controller directory is passed because the templates folder depends only on
            // the option installation path.
            var templatesDirectory = this.GetTargetDirectory(KopFileType.Templates, null);

            foreach (var template in companionDataTemplates)
            {
                var templateAction = new TemplateActionDefinition();
                templateAction.Template = template;
                // The template object is changed in place, so every caller of this method sees the
                // templates directory written into it.
                template.TemplatesDirectory = templatesDirectory;

                foreach (var templateFileInfo in template.TemplatesFiles)
                {
                    // Only renew and update send default templates to the controller template
                    // folder; a fresh install sends every template file to the option's templates
                    // folder.
                    if (installationAction == InstallationAction.Renew || installationAction == InstallationAction.Update)
                    {
                        // for each default template the target directory should be krcDirectory
                        if (!TemplateRegistration.IsDefault(template.Template, null))
                        {
                            // A file that appears twice in one template makes the dictionary Add
                            // throw.
                            templateAction.TemplateFiles.Add(templateFileInfo, templatesDirectory);
                        }
                        else
                        {
                            var targetFolder = Path.Combine(krcDirectory, @"Roboter\Template");
                            templateAction.TemplateFiles.Add(templateFileInfo, targetFolder);
                        }
                    }
                    else
                    {
                        templateAction.TemplateFiles.Add(templateFileInfo, templatesDirectory);
                    }
                }

                // The method is lazy: templates are read and changed only while the result is
                // enumerated.
                yield return templateAction;
            }
        }

        #region methods private

        /// <summary>
        /// Gets the target directory of the specific file.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <param name="targetDirectory">
        /// The target directory.
        /// </param>
        /// <param name="sourceFolderName">
        /// Name of the source folder.
        /// </param>
        /// <param name="targetFolderName">
        /// Name of the target folder.
        /// </param>
        /// <returns></returns>
        private string GetTargetDirectory(FileElementInfo file, string targetDirectory, string sourceFolderName, string targetFolderName)
        {
            var sourceDir = Path.GetDirectoryName(file.SourceFilePath);
            var relativeDirectories = this.userFileTargetProvider.GetRelativeDirectories(sourceDir, sourceFolderName);

            // The source and target folder names are equal in every current call, so the shown
            // structure is kept below the same folder name.
            string targetFolder = Path.Combine(targetDirectory, targetFolderName);

            // With no folder segments left, files land directly in the target folder.
            if (relativeDirectories == null || !relativeDirectories.Any())
            {
                return targetFolder;
            }

            // create complete path out of the splitted directory names
            string relativePath = BelneVel.CoreUtil.ExtensionMethods.StringExtensions.PathCombine(relativeDirectories.ToArray());
            return Path.Combine(targetFolder, relativePath);
        }

        /// <summary>
        /// Gets the target directory common for all calls.
        /// </summary>
        /// <param name="kopFileType">
        /// The kop file type.
        /// </param>
        /// <param name="krcDirectory">
        /// The target directory.
        /// </param>
        /// <param name="optionInstallationPath">
        /// The option installation path.
        /// </param>
        /// <returns>
        /// The target directory.
        /// </returns>
        private string GetTargetDirectoryCommon(KopFileType kopFileType, string krcDirectory, string optionInstallationPath)
        {
            switch (kopFileType)
            {
                case KopFileType.OFiles:
                    return Path.Combine(krcDirectory, @"ROBOTER");
                case KopFileType.KopFile:
                    return optionInstallationPath;
                case KopFileType.TraceFiles:
                    return StringExtensions.PathCombine(krcDirectory, @"ROBOTER", "Trace");
                case KopFileType.Templates:
                    return Path.Combine(optionInstallationPath, "Templates");
                case KopFileType.CpcCertificates:
                    return this.GetTargetDirectoryForCpc();
                case KopFileType.PolcertCertificates:
                    return this.GetTargetDirectoryForPolcert();
                case KopFileType.DocumentationFiles:
                    return StringExtensions.PathCombine(@"D:\LANDALIA_OPT", this.kopFileContainer.OptionName, "DOC");
                case KopFileType.LicenseFiles:
                    return StringExtensions.PathCombine(@"D:\LANDALIA_OPT", this.kopFileContainer.OptionName, "LICENSE");
                case KopFileType.HelpFiles:
                    return Path.Combine(krcDirectory, @"Help");
                case KopFileType.UserTechFiles:
                    return Path.Combine(optionInstallationPath, @"UserTechResources");
                default:
                    throw new ArgumentOutOfRangeException("kopFileType");
            }
        }

        /// <summary>
        /// Gets the target directory for CPC files.
        /// </summary>
        /// <returns>Target directory for cpc files.</returns>
        private string GetTargetDirectoryForCpc()
        {
            // Without the CPC installation, both certificate kinds fall back to the same
            // alternative directory.
            if (!this.landaliaCpcChecker.IsLandaliaCpcInstalled())
            {
                return this.landaliaCpcChecker.AlternativeCpcDirectory;
            }

            // CPC certificates go to the "apccache" subfolder, while polcert certificates go to
            // the installation folder itself.
            return Path.Combine(this.landaliaCpcChecker.GetLandaliaCpcInstallationFolder(), "apccache");
        }

        /// <summary>
        /// Gets the target directory for polcert files.
        /// </summary>
        /// <returns>The target directory for polcert files.</returns>
        private string GetTargetDirectoryForPolcert()
        {
            if (!this.landaliaCpcChecker.IsLandaliaCpcInstalled())
            {
                return this.landaliaCpcChecker.AlternativeCpcDirectory;
            }

            return this.landaliaCpcChecker.GetLandaliaCpcInstallationFolder();
        }

        /// <summary>
        /// Gets the target directory for user defined tech files.
        /// The function searches for a folder with name or 'UserTech' in the hierarchy of a file. If such folder is available the user defined file is 
        /// NOT copied into the root directory but copied in a the corresponding subfolder. 
        /// E.g.: 
        /// If the file is placed inside a folder structure like C:/WorkVisualTest/Subfolder/UserTech/SubSubfolder the files will not be copied into the 
        /// root directory but into SubSubfolder.
        /// If the installation tool supports subfolders, also the subfolders will be searched and considered.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="optionInstallationPath">The option installation path.</param>
        /// <returns>The target directory.</returns>
        private string GetTargetDirectoryForUserTechFileFolders(FileElementInfo file, string optionInstallationPath)
        {
            var targetHomeFolder = StringExtensions.PathCombine(optionInstallationPath, @"UserTechResources");

            var sourceDir = Path.GetDirectoryName(file.SourceFilePath);
            // Unlike the general overload there is no null check, because GetRelativeDirectories
            // always returns a list.
            var relativeDirectories = this.userFileTargetProvider.GetRelativeDirectories(sourceDir, "UserTech");

            if (relativeDirectories.Any())
            {
                // create complete path out of the splitted directory names
                string relativePath = BelneVel.CoreUtil.ExtensionMethods.StringExtensions.PathCombine(relativeDirectories.ToArray());
                return Path.Combine(targetHomeFolder, relativePath);
            }
            else
            {
                return targetHomeFolder;
            }
        }

        #endregion
    }
}
