namespace BelneVel.AFApplicationCore.ExtensionHandling
{
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using BelneVel.AFApplicationCore;
    using BelneVel.AFApplicationCore.ExtensionHandling.DataContracts;

    /// <summary>
    /// The extension uninstaller.
    /// </summary>
    internal static class ExtensionUninstaller
    {
        #region Public Methods

        /// <summary>
        /// Uninstall an option.
        /// </summary>
        /// <param name="extensionFileName">
        /// file name of the kop file.
        /// </param>
        /// <param name="extensionName">
        /// The extension Name.
        /// </param>
        /// <param name="extensionVersion">
        /// The extension version.
        /// </param>
        /// <param name="extensionRegistration">
        /// The extension Registration.
        /// </param>
        /// <returns>
        /// The <see cref="InstallationExtensionError"/>.
        /// </returns>
        internal static InstallationExtensionError UninstallExtension([NotNull] string extensionFileName, [NotNull] string extensionName, [NotNull] string extensionVersion, ExtensionRegistration extensionRegistration)
        {
            if (string.IsNullOrEmpty(extensionFileName))
            {
                throw new ArgumentNullException("extensionFileName");
            }

            if (string.IsNullOrEmpty(extensionName))
            {
                throw new ArgumentNullException("extensionName");
            }

            if (string.IsNullOrEmpty(extensionVersion))
            {
                throw new ArgumentNullException("extensionVersion");
            }

            if (!File.Exists(extensionFileName))
            {
                throw new ArgumentException("extensionFileName");
            }

            var extensionToUninstall = new ExtensionToUninstall() { ExtensionFileName = extensionFileName, ExtensionName = extensionName, Version = extensionVersion };
            // An empty install list is passed, so any error from this path is always reported with
            // mode Uninstall.
            return UninstallExtension(extensionToUninstall, new List<ExtensionToInstall>(), extensionRegistration);
        }

        /// <summary>
        /// The uninstall extension.
        /// </summary>
        /// <param name="extensionToUninstall">
        /// The extension To Uninstall.
        /// </param>
        /// <param name="extensionsToInstall">
        /// The extensions To Install.
        /// </param>
        /// <param name="extensionRegistration">
        /// The extension Registration.
        /// </param>
        /// <returns>
        /// The <see cref="InstallationExtensionError"/>.
        /// </returns>
        internal static InstallationExtensionError UninstallExtension(ExtensionToUninstall extensionToUninstall, IEnumerable<ExtensionToInstall> extensionsToInstall, ExtensionRegistration extensionRegistration)
        {
            string extensionFileName = extensionToUninstall.ExtensionFileName;
            string extensionName = extensionToUninstall.ExtensionName;
            string extensionVersion = extensionToUninstall.Version;
            string extensionDir = Path.GetDirectoryName(extensionToUninstall.ExtensionFileName);

            // First check: Registration exist for this process.
            if (extensionRegistration.PlannedExtensionsToUninstallAfterRestart.Any(x => x.ExtensionFileName == extensionFileName))
            {
                return null;
            }

            string errorMsg = string.Empty;
            InstallationExtensionError error = null;

            // Second: check if the extension directory can be removed (it's not locked)
            if (!CanRemoveExtension(extensionDir, out errorMsg))
            {
                // When the folder is locked, nothing is deleted and the uninstall is registered to
                // be retried after a restart.
                error = AddInstallationExtensionError(extensionsToInstall, extensionName, errorMsg);
                extensionRegistration.RegisterExtensionForUnInstallation(extensionFileName, extensionName, extensionVersion);
                return error;
            }

            // Third: uninstall extension and eply installation errors from previous runs - cleanup first
            if (!TryDeleteAll(extensionDir, 20, ref errorMsg))
            {
                error = AddInstallationExtensionError(extensionsToInstall, extensionName, errorMsg);
                extensionRegistration.RegisterExtensionForUnInstallation(extensionFileName, extensionName, extensionVersion);
            }

            return error;
        }

        /// <summary>
        /// uninstalls a list of extensions.
        /// </summary>
        /// <param name="extensionsToUninstall">
        /// The extensions To Uninstall.
        /// </param>
        /// <param name="extensionsToInstall">
        /// The extensions To Install.
        /// </param>
        /// <param name="extensionRegistration">
        /// The extension Registration.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        internal static IEnumerable<InstallationExtensionError> UninstallExtensions(IEnumerable<ExtensionToUninstall> extensionsToUninstall, IEnumerable<ExtensionToInstall> extensionsToInstall, ExtensionRegistration extensionRegistration)
        {
            IList<InstallationExtensionError> installationExtensionErrors = new List<InstallationExtensionError>();
            foreach (var extensionToUninstall in extensionsToUninstall)
            {
                var error = UninstallExtension(extensionToUninstall, extensionsToInstall, extensionRegistration);

                if (error != null)
                {
                    installationExtensionErrors.Add(error);
                }
            }

            return installationExtensionErrors;
        }

        /// <summary>
        /// Checks if an option can be removed (it's not locked).
        /// Please note that if the option was initially loaded then it cant be re-installed (adtempplugin.df is in use)
        /// </summary>
        /// <param name="optionName">
        /// The option Name.
        /// </param>
        /// <param name="optionPackagesPath">
        /// The option Package Directory Path.
        /// </param>
        /// <param name="errorMessage">
        /// if unable to delete the option files - the message error will retunrned ie. in use etc..
        /// </param>
        /// <returns>
        /// True if the option folder can be moved and renamed, otherwise False.
        /// </returns>
        internal static bool CanRemoveExtension(string optionName, string optionPackagesPath, out string errorMessage)
        {
            if (optionName == null)
            {
                throw new ArgumentNullException("optionName");
            }

            if (optionPackagesPath == null)
            {
                throw new ArgumentNullException("optionPackagesPath");
            }

            return CanRemoveExtension(GetOptionDirectory(optionName, optionPackagesPath), out errorMessage);
        }

        /// <summary>
        /// This method says if a config file matching the pattern exists or not.
        /// </summary>
        /// <param name="optionName">
        /// The option Name.
        /// </param>
        /// <param name="optionPackagesPath">
        /// The option package path.
        /// </param>
        /// <param name="configFileNamesPattern">
        /// Pattern to search for.
        /// </param>
        /// <returns>
        /// True if a file matching the pattern exists, otherwise False.
        /// </returns>
        internal static bool ExtensionDirectoryContainsAnyConfigFile(string optionName, string optionPackagesPath, string configFileNamesPattern)
        {
            if (optionName == null)
            {
                throw new ArgumentNullException("optionName");
            }

            if (optionPackagesPath == null)
            {
                throw new ArgumentNullException("optionPackagesPath");
            }

            if (configFileNamesPattern == null)
            {
                throw new ArgumentNullException("configFileNamesPattern");
            }

            var extensionDirectoryInfo = new DirectoryInfo(GetOptionDirectory(optionName, optionPackagesPath));
            if (!extensionDirectoryInfo.Exists)
            {
                return false;
            }

            if (extensionDirectoryInfo.GetFiles(configFileNamesPattern, SearchOption.AllDirectories).Any())
            {
                return true;
            }

            return false;
        }

        #endregion Public Methods

        #region Methods

        /// <summary>
        ///   Gets the path to the option directory.
        /// </summary>
        /// <param name="optionName"> The Name of the option. </param>
        /// <param name="optionPackagesPath"> The path where the options were installed. </param>
        /// <returns> Path to the option directory. </returns>
        private static string GetOptionDirectory(string optionName, string optionPackagesPath)
        {
            // The file name is only built to take its directory, so the result is
            // optionPackagesPath combined with optionName, e.g. "Pkgs" and "A" give "Pkgs\A".
            return Path.GetDirectoryName(string.Format("{0}\\{1}.kop", Path.Combine(optionPackagesPath, optionName), optionName));
        }

        /// <summary>
        /// Checks if an option can be removed (it's not locked).
        /// Please note that if the option was initially loaded then it can't re-installed (adtempplugin.df is in use)
        /// </summary>
        /// <param name="optionDirectory">The option Directory.</param>
        /// <param name="errorMessage">If unable to delete the option files - the message error will retunrned ie. in use etc..</param>
        /// <returns>True if the option folder can be moved and renamed, otherwise False.</returns>
        private static bool CanRemoveExtension(string optionDirectory, out string errorMessage)
        {
            errorMessage = null;

            var suffix = "Test";
            var tempDirectory = optionDirectory + suffix;
            if (!Directory.Exists(optionDirectory))
            {
                // If the folder is missing but a "Test" copy is left from an earlier interrupted
                // probe, moving it back restores the folder; with neither present the folder
                // counts as removable.
                return !Directory.Exists(tempDirectory) || TryMoveDirectory(tempDirectory, optionDirectory, out errorMessage);
            }

            // Renaming the folder and back is used as a lock probe: Directory.Move fails while any
            // file inside is held open.
            if (!TryMoveDirectory(optionDirectory, tempDirectory, out errorMessage))
            {
                return false;
            }

            // The second move must succeed as well, otherwise the folder is left under its "Test"
            // name and the next call finds it that way.
            return TryMoveDirectory(tempDirectory, optionDirectory, out errorMessage);
        }

        /// <summary>
        /// Moves the of a directory from <paramref name="sourceDirectory"/> to the <paramref name="targetDirectory"/>
        /// </summary>
        /// <param name="sourceDirectory">Source directory path<see cref="string"/>.</param>
        /// <param name="targetDirectory">Target directory path<see cref="string"/>.</param>
        /// <param name="errorMessage">Caused error message, when the moving fails.</param>
        /// <returns>True if the moving was successfully, otherwise False.</returns>
        private static bool TryMoveDirectory(string sourceDirectory, string targetDirectory, out string errorMessage)
        {
            errorMessage = null;
            try
            {
                Directory.Move(sourceDirectory, targetDirectory);

                return true;
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
                errorMessage = e.Message;
            }

            return false;
        }

        /// <summary>
        /// Adds an error for installtation extension error.
        /// Methods checks if there is already an extension to install for the certain extension, if so
        /// use the InstallType 'Update' otherwise take 'Uninstall'.
        /// </summary>
        /// <param name="extensionsToInstall">the names of the existing extensions to install.</param>
        /// <param name="extensionName">Name of the installation error corresponding extension.</param>
        /// <param name="errorMessage">The error message which occured.</param>
        private static InstallationExtensionError AddInstallationExtensionError(IEnumerable<ExtensionToInstall> extensionsToInstall, string extensionName, string errorMessage)
        {
            // The mode is Update when the same extension is also waiting to be installed, so the
            // installer can tell a failed update from a failed removal.
            return extensionsToInstall.Any(toInstall => toInstall.ExtensionName == extensionName)
                        ? new InstallationExtensionError(errorMessage, extensionName, InstallationMode.Update)
                        : new InstallationExtensionError(errorMessage, extensionName, InstallationMode.Uninstall);
        }

        /// <summary>
        /// This method delete a directory.
        /// </summary>
        /// <param name="rootDir">
        /// Root directory.
        /// </param>
        /// <param name="maxRetry">
        /// Max count of retry when delete fails.
        /// </param>
        /// <param name="errorMessage">
        /// Error message.
        /// </param>
        private static void DeleteDirectory(DirectoryInfo rootDir, int maxRetry, ref string errorMessage)
        {
            int retry = maxRetry;
            // The post-decrement means the body runs at most maxRetry times; inside the body retry
            // is already one lower, so 1 marks the second-to-last attempt, not the last.
            while (rootDir.Exists && (retry-- > 0))
            {
                try
                {
                    // The trailing "& FileAttributes.Normal" masks everything except Normal, so
                    // the directory ends up with no other attribute bits at all.
                    rootDir.Attributes = rootDir.Attributes & ~FileAttributes.ReadOnly & ~FileAttributes.Hidden & FileAttributes.Normal;
                    rootDir.Delete();
                }
                catch (Exception fileException)
                {
                    rootDir.Refresh();
                    Thread.Sleep(200);

                    // Only the first message seen at this point is kept; an error set earlier by a
                    // nested call is never overwritten here.
                    if (retry == 1 && string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = fileException.Message;
                    }
                }
            }
        }

        /// <summary>
        /// This method delete the files in a directory.
        /// </summary>
        /// <param name="rootDir">
        /// Root directory.
        /// </param>
        /// <param name="maxRetry">
        /// Max count of retry when delete fails.
        /// </param>
        /// <param name="errorMessage">
        /// Error message.
        /// </param>
        private static void DeleteFiles(DirectoryInfo rootDir, int maxRetry, ref string errorMessage)
        {
            // first delete all files
            foreach (var file in rootDir.GetFiles())
            {
                int retry = maxRetry;
                while (file.Exists && (retry-- > 0))
                {
                    try
                    {
                        file.Attributes = FileAttributes.Normal;
                        file.Delete();
                    }
                    catch (Exception fileException)
                    {
                        file.Refresh();
                        Thread.Sleep(200);

                        if (retry == 1 && string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = fileException.Message;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method delete all files and the root directory.
        /// </summary>
        /// <param name="directoryName">
        /// Root directory.
        /// </param>
        /// <param name="maxRetry">
        /// Max count of retry when delete fails.
        /// </param>
        /// <param name="errorMessage">
        /// Error message.
        /// </param>
        /// <returns>
        /// True if all directories and files were deleted or zero if not any exits.
        /// </returns>
        private static bool TryDeleteAll(string directoryName, int maxRetry, ref string errorMessage)
        {
            var rootDir = new DirectoryInfo(directoryName);
            if (!rootDir.Exists)
            {
                return true;
            }

            // delete all directories from root directory -> go first to the bottom level
            foreach (var directoryInfo in rootDir.GetDirectories())
            {
                try
                {
                    // Subdirectories are emptied depth-first before this directory's own files and
                    // itself, because a directory must be empty before Delete succeeds.
                    TryDeleteAll(directoryInfo.FullName, maxRetry, ref errorMessage);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    errorMessage = ex.Message;
                }
            }

            DeleteFiles(rootDir, maxRetry, ref errorMessage);
            DeleteDirectory(rootDir, maxRetry, ref errorMessage);

            // The result reflects only whether the root is gone; messages from failed subfolders
            // stay in errorMessage even if this returns false for them.
            return !rootDir.Exists;
        }

        #endregion Methods
    }
}
