namespace BelneVel.AFApplicationCore.Contracts
{
    using System.Collections.Generic;
    using ExtensionHandling;
    using ExtensionHandling.DataContracts;
    using JetBrains.Annotations;
    /// <summary>
    /// Manages the install and uninstall of extensions, including the work planned to run after a
    /// restart.
    /// </summary>
    public interface IExtensionManager
    {
        /// <summary>
        ///   Gets all install and uninstall errors.
        /// </summary>
        IEnumerable<InstallationExtensionError> ExtensionInstallationErrors { get; }

        /// <summary>
        ///   Gets the extensions to install on framework loaded.
        /// </summary>
        IEnumerable<ExtensionToInstall> ExtensionsToInstallOnFrameworkLoaded { get; }

        /// <summary>
        ///   Gets registered planned install extensions after restart.
        /// </summary>
        IEnumerable<ExtensionToInstall> PlannedExtensionsToInstallAfterRestart { get; }

        /// <summary>
        ///   Gets registered planned uninstall extensions after restart.
        /// </summary>
        IEnumerable<ExtensionToUninstall> PlannedExtensionsToUninstallAfterRestart { get; }

        /// <summary>
        ///   Gets a value indicating whether a restart is needed.
        /// </summary>
        bool RestartNeeded { get; }

        /// <summary>
        /// Closes all open editors and windows of the application.
        /// </summary>
        /// <param name="restart">Restart the Anwendungsframework immediately.</param>
        /// <param name="openProject"></param>
        void CloseApplication(bool restart, string openProject = null);

        /// <summary>
        ///   extract kop file to destination location.
        /// </summary>
        /// <param name="extensionFileName">
        /// Name of the kop.
        /// </param>
        /// <param name="destinationDirectory">
        /// Destination directory.
        /// </param>
        void ExtractKop(string extensionFileName, string destinationDirectory);

        /// <summary>
        ///   Checks if a restart is need for the given option name
        /// </summary>
        /// <param name="optionName">
        ///   Name of the option.
        /// </param>
        /// <returns>
        ///   A value indicating whether a restart is needed. <see langword="true" /> if a restart is needed;
        ///   otherwise <see langword="false" />.
        /// </returns>
        bool IsRestartNeededForUninstall(string optionName);

        /// <summary>
        ///   Loads the new extension.
        /// </summary>
        /// <param name="extensionFolder">The extension folder.</param>
        /// <returns>info about operation result</returns>
        ExtensionOperationResult LoadNewExtension(string extensionFolder);

        /// <summary>
        /// Reboots the computer for and ends the application.
        /// </summary>
        void RebootComputer();

        /// <summary>
        ///   Registers the needed install extension for the next startup after a restart is needed.
        /// </summary>
        /// <param name="extensionFileName"> Filename of the extension. </param>
        /// <param name="extensionName"> Name of extension. </param>
        /// <param name="version"> Version of extension. </param>
        /// <param name="dependencies"> The dependencies. </param>
        /// <returns> Internal name of extension. </returns>
        string RegisterExtensionForInstallation(string extensionFileName, string extensionName, string version, IEnumerable<string> dependencies);

        /// <summary>
        ///   Registers the needed uninstall extension for the next startup after a restart is needed.
        /// </summary>
        /// <param name="extensionFileName"> The extension file name. </param>
        /// <param name="extensionName"> Name of extension. </param>
        /// <param name="extensionVersion">  Version of extension. </param>
        void RegisterExtensionForUnInstallation(string extensionFileName, string extensionName, string extensionVersion);

        /// <summary>
        ///   Uninstalls the extension.
        /// </summary>
        /// <param name="extensionFileName">
        ///   Filename of the extension.
        /// </param>
        /// <param name="extensionName">
        ///   Name of the extension.
        /// </param>
        /// <param name="extensionVersion">
        ///   Version of the extension.
        /// </param>
        void UninstallExtension([NotNull] string extensionFileName, [NotNull] string extensionName, [NotNull] string extensionVersion);

        /// <summary>
        /// Updates the extension manager.
        /// </summary>
        void UpdateExtensionManager(string optionPackagesPath);
    }
}
