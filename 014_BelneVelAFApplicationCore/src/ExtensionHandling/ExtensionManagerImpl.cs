using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using JetBrains.Annotations;

using Syritia.Components;

using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.ExtensionHandling.DataContracts;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;

namespace BelneVel.AFApplicationCore.ExtensionHandling
{
    ///<summary>
    /// The Extension manager implementation.
    ///</summary>
    public class ExtensionManagerImpl : IExtensionManager
    {
        /// <summary>
        /// The extension registration data.
        /// </summary>
        private ExtensionRegistration extensionRegistration;
        
        /// <summary>
        /// The configuration file name.
        /// </summary>
        private readonly string configFileNamesPattern;

        /// <summary>
        /// The product name.
        /// </summary>
        private readonly string productName;

        private readonly ITheApplication theApplication;

        /// <summary>
        /// The extension resolver.
        /// </summary>
        private AssemblyResolver assemblyResolver;

        /// <summary>
        /// The option packages path.
        /// </summary>
        private string optionPackagesPath;

        /// <summary>
        /// The component framework.
        /// </summary>
        private ISyritiaComponentFramework componentFramework;

        /// <summary>
        /// The install error list.
        /// </summary>
        private readonly List<InstallationExtensionError> extensionInstallationErrors = new List<InstallationExtensionError>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionManagerImpl" /> class.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="theApplication">The theApplication.</param>
        /// <param name="userAppDataPath">The user app data path.</param>
        /// <param name="configFileNamesPattern">The config file names pattern.</param>
        /// <param name="optionPackagesPath">The option packages path.</param>
        /// <param name="productName">Name of the product.</param>
        public ExtensionManagerImpl(ISyritiaComponentFramework componentFramework, ITheApplication theApplication,  
            string userAppDataPath, string configFileNamesPattern, string optionPackagesPath, string productName)
        {
            this.componentFramework = componentFramework;
            this.theApplication = theApplication;
            this.configFileNamesPattern = configFileNamesPattern;
            this.optionPackagesPath = optionPackagesPath;
            this.productName = productName;

            // The pending install and uninstall lists are read from the user.config file inside
            // the user application data folder, so both queues come from the same file.
            string userAppDataFile = Path.Combine(userAppDataPath, @"user.config");

            // Both queues are materialized with ToList before any action runs, so later changes to
            // the configuration file during the actions cannot alter what is executed in this
            // pass.
            var extensionToUninstall = ExtensionRegistration.GetExtensionToUninstallFromUserConfig(userAppDataFile).ToList();
            var extensionToInstall = ExtensionRegistration.GetExtensionToInstallFromUserConfig(userAppDataFile).ToList(); 

            // Queued actions run inside the constructor, before any framework service is
            // available; errors are collected in the error list instead of being thrown.
            ExecuteExtensionActions(extensionToUninstall, extensionToInstall);
           }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionManagerImpl" /> class.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="theApplication">The theApplication.</param>
        public ExtensionManagerImpl(ISyritiaComponentFramework componentFramework, ITheApplication theApplication)
            : this(componentFramework,
                theApplication,
                TheApplication.UserAppDataPath, 
                TheApplication.ConfigFileNamesPattern, 
                TheApplication.OptionPackagesPath, 
                TheApplication.ProductName)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ExtensionManagerImpl" /> class from being created.
        /// </summary>
        protected ExtensionManagerImpl()
        {
        }

        /// <summary>
        /// Executes the extension actions.
        /// </summary>
        /// <param name="extensionsToUninstall">The extensions to uninstall.</param>
        /// <param name="extensionsToInstall">The extensions to install.</param>
        private void ExecuteExtensionActions(List<ExtensionToUninstall> extensionsToUninstall, List<ExtensionToInstall> extensionsToInstall)
        {
            // The resolver and the registration are created here rather than in the constructor
            // body, so every path that runs the queued actions starts from fresh instances.
            this.assemblyResolver = new AssemblyResolver(this.optionPackagesPath, this.productName);
            this.extensionRegistration = new ExtensionRegistration();

            // Uninstalls run before installs and receive the install list as well, so an extension
            // queued for both removal and reinstallation is handled in one pass.
            var errorList = ExtensionUninstaller.UninstallExtensions(extensionsToUninstall, extensionsToInstall, this.extensionRegistration);
            this.extensionInstallationErrors.AddRange(errorList);

            // The resolver is refreshed after uninstalling so that removed folders are no longer
            // probed before installation is prepared.
            this.assemblyResolver.Refresh();

            // The errors gathered so far are passed in, so preparation can see failures from the
            // uninstall step, for example through HasExtensionCorruptParent.
            errorList = this.extensionRegistration.PrepareExtensionsForInstallationAfterFrameworkIsLoaded(extensionsToInstall, extensionInstallationErrors, this);
            this.extensionInstallationErrors.AddRange(errorList);

            // A second refresh picks up folders added by the installation preparation.
            this.assemblyResolver.Refresh();
        }

        /// <summary>
        /// Gets the extension installation errors.
        /// </summary>
        public IEnumerable<InstallationExtensionError> ExtensionInstallationErrors
        {
            // The live list is returned, so callers see errors added later through the same
            // instance.
            get { return this.extensionInstallationErrors; }
        }

        /// <summary>
        /// Gets the extensions to install after the framework is restarted.
        /// </summary>
        public IEnumerable<ExtensionToInstall> PlannedExtensionsToInstallAfterRestart
        {
            // These pass-through properties dereference the registration, which the protected
            // parameterless constructor leaves null; they throw NullReferenceException on such an
            // instance.
            get { return this.extensionRegistration.PlannedExtensionsToInstallAfterRestart; }
        }

        /// <summary>
        /// Gets the extensions to uninstall after the framework is restarted.
        /// </summary>
        public IEnumerable<ExtensionToUninstall> PlannedExtensionsToUninstallAfterRestart
        {
            get { return this.extensionRegistration.PlannedExtensionsToUninstallAfterRestart; }
        }

        /// <summary>
        /// Gets the extension folders.
        /// </summary>
        public IEnumerable<string> ExtensionFolders
        {
            get { return this.assemblyResolver.ExtensionFolders; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether restart is needed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if framework restart is needed; otherwise, <c>false</c>.
        /// </value>
        public bool RestartNeeded
        {
            get { return this.extensionRegistration.RestartNeeded; }
            private set { this.extensionRegistration.RestartNeeded = value; }
        }

        /// <summary>
        /// Gets the list of extensions which is to be installed.
        /// </summary>
        /// <value>The list of extensions which is to be installed.</value>
        public IEnumerable<ExtensionToInstall> ExtensionsToInstallOnFrameworkLoaded
        {
            get { return this.extensionRegistration.ExtensionsToInstallOnFrameworkLoaded; }
        }

        /// <summary>
        /// Gets or sets the ISite for this object.
        /// </summary>
        /// <returns>The ISite object associated with the component; this can be null if the instance is not sited.</returns>
        public ISite Site { get; set; }

        /// <summary>
        /// Updates the extension manager.
        /// </summary>
        /// <param name="optionPackagesPath">The option packages path.</param>
        public void UpdateExtensionManager(string optionPackagesPath)
        {
            this.optionPackagesPath = optionPackagesPath;
            // The old resolver is disposed before it is replaced, so two resolvers never stay
            // active for different package paths at the same time.
            this.assemblyResolver.Dispose();
            this.assemblyResolver = new AssemblyResolver(optionPackagesPath, this.productName);
        }

        /// <summary>
        /// Starts the computer shut down.
        /// </summary>
        public void RebootComputer()
        {
            // The full path in the system folder is used instead of relying on the search path to
            // find shutdown.exe.
            var systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
            var shutdownToolPath = Path.Combine(systemFolder, "shutdown.exe");
            // Restarts immediately with a zero-second timeout and records a planned shutdown
            // reason code; no window is shown.
            var startInfo = new ProcessStartInfo
            {
                FileName = shutdownToolPath,
                Arguments = "/r /t 0 /d p:4:2",
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false,
            };

            Process.Start(startInfo);
        }

        ///<summary>
        /// Close the application.
        ///</summary>
        ///<param name="restart">If true, the framework is restarted automatically.</param>
        ///<param name="openProject">Name of the project to open after the reboot.</param>
        public void CloseApplication(bool restart, string openProject = null)
        {
            this.theApplication.CloseApplication(restart, closeWithoutCheck: false, openProject: openProject);
        }

        /// <summary>
        /// Initialization of extension.
        /// </summary>
        /// <param name="framework">The framework being initialized.</param>
        public void Init(SyritiaComponentFramework framework)
        {
            // The framework passed in replaces the one given at construction, and the
            // configuration service is then taken from it.
            componentFramework = framework;
            // The resolver is refreshed before the registration is initialized, so assemblies are
            // resolvable while the configuration is read.
            this.assemblyResolver.Refresh();

            this.extensionRegistration.Initialize(
                this.componentFramework.GetService<ISyritiaConfigurationService>());
        }

        /// <summary>
        /// Loads the new extension.
        /// </summary>
        /// <param name="extensionFolder">The option folder.</param>
        /// <returns>
        /// True if restart is required; otherwise false.
        /// </returns>
        public ExtensionOperationResult LoadNewExtension(string extensionFolder)
        {
            // Loading an extension that is queued for removal at the next restart is refused, so
            // the same package is never both loaded and pending uninstall.
            if (this.IsExtensionRegisteredForUninstall(extensionFolder))
            {
                throw new InvalidOperationException("Already registered for uninstall: " + extensionFolder);
            }

            var loadResult = ExtensionLoader.LoadExtension(extensionFolder, this.assemblyResolver, this.configFileNamesPattern);
            // The result is a flag set; only the NeedRestart bit is tested, and other bits are
            // returned unchanged to the caller.
            if ((loadResult & ExtensionOperationResult.NeedRestart) == ExtensionOperationResult.NeedRestart)
            {
                // RestartNeeded is only ever set to true here and is never cleared by this method.
                this.RestartNeeded = true;
            }
            return loadResult;
        }

        /// <summary>
        /// Registers the extension for un-installation.
        /// </summary>
        /// <param name="extensionFileName">Name of the extension file.</param>
        /// <param name="extensionName">Name of the extension to uninstall.</param>
        /// <param name="extensionVersion">The version of the extension to uninstall.</param>
        public void RegisterExtensionForUnInstallation(string extensionFileName, string extensionName, string extensionVersion)
        {
            // Only the file name is checked; a null or empty name or version is passed on to the
            // registration as it is.
            if (string.IsNullOrEmpty(extensionFileName))
                throw new ArgumentException("extensionFileName");
            
            this.extensionRegistration.RegisterExtensionForUnInstallation(extensionFileName, extensionName, extensionVersion);
        }

        /// <summary>
        /// Uninstalls the extension.
        /// </summary>
        /// <param name="extensionFileName">Name of the extension file.</param>
        /// <param name="extensionName">Name of the extension.</param>
        /// <param name="extensionVersion">The version of the extension.</param>
        public void UninstallExtension([NotNull] string extensionFileName, [NotNull] string extensionName, [NotNull] string extensionVersion)
        {
            ExtensionUninstaller.UninstallExtension(extensionFileName, extensionName, extensionVersion, this.extensionRegistration);
            // The resolver is refreshed so the removed extension folder is no longer used to
            // resolve assemblies.
            this.assemblyResolver.Refresh();
        }

        /// <summary>
        /// Registers the extension for installation.
        /// </summary>
        /// <param name="extensionFileName">Name of the extension file.</param>
        /// <param name="extensionName">Name of the extension.</param>
        /// <param name="version">The version of the extension.</param>
        /// <param name="dependencies">The extension dependency names.</param>
        /// <returns>The normalized file name.</returns>
        public string RegisterExtensionForInstallation(string extensionFileName, string extensionName, string version, IEnumerable<string> dependencies)
        {
            return this.extensionRegistration.RegisterExtensionForInstallation(extensionFileName, extensionName, version, dependencies);
        }

        /// <summary>
        /// Prepares files of WorkVisual types to be installed. Just copy their files to another location where these are to be loaded by WorkVisual after the start. But they won't be loaded by KPulseFramework.
        /// </summary>
        /// <param name="sourceDirectory">The source directory with extracted extension.</param>
        /// <param name="destinationPath">The destination path of the Extension folder.</param>
        /// <returns>Folder with the extracted files or <see cref="string.Empty"/>, if source was not found.</returns>
        public string PrepareToInstallWorkVisualAddin(DirectoryInfo sourceDirectory, string destinationPath)
        {
            // Only a direct child folder named WorkVisual is considered; when there is none, an
            // empty string is returned and nothing is created.
            var workVisualFolder = sourceDirectory.GetDirectories("WorkVisual").FirstOrDefault();
            if (workVisualFolder == null || !workVisualFolder.Exists)
            {
                return string.Empty;
            }

            var destinationFullPath = Path.Combine(destinationPath, "WorkVisual");

            if (!Directory.Exists(destinationFullPath))
            {
                Directory.CreateDirectory(destinationFullPath);
            }

            // CopyTo is an extension method on DirectoryInfo; the destination folder already
            // exists when it is called.
            workVisualFolder.CopyTo(destinationFullPath);

            return destinationFullPath;
        }

        /// <summary>
        /// Checks if extension is restart not needed for given option name.
        /// </summary>
        /// <param name="optionName">Name of the option.</param>
        /// <returns>True or false.</returns>
        public bool IsRestartNeededForUninstall(string optionName)
        {
            string newExtensionOptionPath;
            var extensionCanBeRemoved = ExtensionUninstaller.CanRemoveExtension(optionName, this.optionPackagesPath, out newExtensionOptionPath);
            var extensionDirectoryContainsAnyConfigFile = ExtensionUninstaller.ExtensionDirectoryContainsAnyConfigFile(optionName, this.optionPackagesPath, this.configFileNamesPattern);

            // A restart is needed when the folder cannot be removed now or still holds a
            // configuration file; the path returned through the out parameter is not used.
            return !extensionCanBeRemoved || extensionDirectoryContainsAnyConfigFile;
        }

        /// <summary>
        /// Gets the required files to move softly from kop package to ProtectedOptionPackages folder.
        /// </summary>
        /// <param name="extensionFileName">Name of the extension file.</param>
        /// <param name="destinationDirectory">The destination directory.</param>
        public void ExtractKop(string extensionFileName, string destinationDirectory)
        {
            var destinationDirectoryInfo = new DirectoryInfo(destinationDirectory);
            // Any earlier extraction is deleted first, so no files from an older package remain.
            if (destinationDirectoryInfo.Exists)
            {
                DirectoryExtended.DeleteFailSafe(destinationDirectoryInfo.FullName, true);
                // Refresh is needed because DirectoryInfo caches Exists; without it, the check
                // below would still see the deleted folder.
                destinationDirectoryInfo.Refresh();
            }

            // The folder may survive a fail-safe delete, in which case it is reused as is and its
            // attributes are left unchanged.
            if (!destinationDirectoryInfo.Exists)
            {
                destinationDirectoryInfo.Create();
                
                // Hide the extension folder.
                destinationDirectoryInfo.Attributes = FileAttributes.Hidden;
            }
            
            var destinationFullPath = destinationDirectoryInfo.FullName;

            using (var zip = ZipFile.Read(extensionFileName))
            {
                // Only a root-level icon.png matches, compared case-insensitively; the first match
                // wins.
                var iconEntry = zip.Entries.FirstOrDefault(zE => zE.FileName.ToLowerInvariant().Equals("icon.png"));
                // Every extraction is checked with IsInsideDirectory, so entry names with parent
                // segments such as "../x" cannot write outside the destination folder.
                if (iconEntry != null && IsInsideDirectory(destinationFullPath, iconEntry.FileName))
                {
                    iconEntry.Extract(destinationDirectory);
                }

                // The .acz extension is compared case-sensitively, and only the first matching
                // entry is extracted.
                var acoEntry = zip.Entries.FirstOrDefault(zE => Path.GetExtension(zE.FileName) == ".acz");
                if (acoEntry != null && IsInsideDirectory(destinationFullPath, acoEntry.FileName))
                {
                    acoEntry.Extract(destinationDirectory);
                }

                // All entries whose path starts with "workvisual", in any letter case, are
                // extracted, so the folder keeps its structure below the destination.
                zip.Entries.Where(zE => zE.FileName.ToLowerInvariant().StartsWith("workvisual") && IsInsideDirectory(destinationFullPath, zE.FileName)).ToList().ForEach(w => w.Extract(destinationDirectory));
            }
        }

        /// <summary>
        /// Checks for any error which contains a dependency.
        /// </summary>
        /// <param name="extensionToInstall">The installed extension.</param>
        /// <param name="extensionInstallationErrors">The installation error list.</param>
        internal static bool HasExtensionCorruptParent(ExtensionToInstall extensionToInstall, IEnumerable<InstallationExtensionError> extensionInstallationErrors)
        {
            // True when any recorded error names one of the extension's dependencies; an empty
            // dependency list always gives false.
            return extensionInstallationErrors.Any(x => extensionToInstall.Dependencies.Any(dp => dp == x.ExtensionName));
        }

         /// <summary>
        /// Saves the configuration.
        /// </summary>
        protected virtual void SaveConfiguration()
        {
            this.extensionRegistration.SaveConfiguration();
        }

        #region Private methods

        /// <summary>
        /// Extension to be uninstall at the next Framework restart.
        /// </summary>
        /// <param name="extensionFileName">Name of the extension file.</param>
        /// <returns>
        /// True if extension is registered for uninstall; otherwise false.
        /// </returns>
        private bool IsExtensionRegisteredForUninstall(string extensionFileName)
        {
            // The comparison is ordinal and case-sensitive, so a file name that differs only in
            // letter case is not detected.
            return this.extensionRegistration.PlannedExtensionsToUninstallAfterRestart.Any(x => x.ExtensionFileName == extensionFileName);
        }

        /// <summary>
        /// Checks whether an archive entry resolves to a location inside the given directory.
        /// </summary>
        /// <param name="directoryFullPath">The full path of the directory.</param>
        /// <param name="entryFileName">The file name of the archive entry.</param>
        /// <returns>True if the entry stays inside the directory; otherwise false.</returns>
        private static bool IsInsideDirectory(string directoryFullPath, string entryFileName)
        {
            // A trailing separator is added so that a prefix check on "C:\Ext" does not also
            // accept "C:\Ext2\...".
            var basePath = directoryFullPath.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? directoryFullPath
                : directoryFullPath + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments before the comparison; an absolute entry name
            // replaces the base path in Combine and is then rejected.
            var targetPath = Path.GetFullPath(Path.Combine(basePath, entryFileName));
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
