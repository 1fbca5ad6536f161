 /*
  * Keeps solution projects (.wvs files, each in a folder named after it) and deployment packages
  * (.pkg files named after a device id) under one shared root directory. It also copies,
  * validates, extracts and converts them. The static Instance picks the controller or the
  * WorkVisualProjectAccess subclass once, and every instance shares the static rootPath and the
  * static service provider. Object Store access is resolved lazily through that provider, so
  * SetServiceProvider must run before the first metadata call, and RootPath can only be set before
  * anything reads it. A package is applied in this order: ExtractSolutionFile reads the manifest
  * and checks the pin flag, IsPackageValid compares manifests, GetSolution finds the solution
  * entry, and ExtractSolutionToDestination and CopyProject write it into the root.
  */
 using System.ComponentModel;
 

 using Syritia.Components;
 using Syritia.ObjectStore;

 using JetBrains.Annotations;
 using BelneVel.Atoms.Device;
 using BelneVel.AtomsServices;
 using BelneVel.AtomsServicesInterfaces;
 using BelneVel.Contracts;
 using BelneVel.Contracts.Deployment;
 using BelneVel.CoreUtil;
 using BelneVel.CoreUtil.ExceptionHandling;
 using BelneVel.CoreUtil.IO;
 using BelneVel.CoreUtil.Logging;
 using BelneVel.DeploymentPackage.Implementation;
 using BelneVel.DeploymentPackage.Properties;
 using System;
 using System.Collections.Generic;
 using System.Configuration;
 using System.Globalization;
 using System.IO;
 using System.IO.Compression;
 using System.Linq;
 using System.Xml.Linq;
 using BelneVel.Common.Configuration;
 using BelneVel.CoreUtil.Configuration;
 using BelneVel.AFApplicationCore;

 namespace BelneVel.DeploymentPackage
 {
     /// <summary>
     /// This class encapsulates the project deployment and activation, it acts as base class for both controller and application project access,
     /// the specialized implementations are inner types of this class. Instances are created according to the used platform.
     /// </summary>
     public abstract class ProjectAccess : IServiceProvider, IProjectAccess
     {
         #region Fields

         /// <summary>
         /// Name of the backup file that ExtractSolutionToDestination creates beside a project
         /// before overwriting it; it is restored over the project if extraction or copying fails.
         /// </summary>
         internal const string BackupWvs = "@Backup.wvs";
         /// <summary>
         /// Reserved project name that GetProjectPath maps, ignoring case, to BaseProjectPath
         /// instead of a folder under the root.
         /// </summary>
         private const string baseProjectName = "BaseProject";
         /// <summary>
         /// Name of the folder that holds the base project; CopyProject sends a target name equal
         /// to this (case-sensitive) to BaseProjectPath.
         /// </summary>
         private const string baseprojectDirectoryName = "@BaseProject";
         /// <summary>
         /// Reserved project name that GetProjectPath maps, ignoring case, to InitialProjectPath;
         /// CreateSpecialProjects also compares against it, with case.
         /// </summary>
         private const string initialProjectName = "InitialProject";
         private const string logCategory = "General";
         
         /// <summary>
         /// Extension of deployment files that CopyProject and ConvertAszToWvs convert into .wvs
         /// solutions through AszConverter; comparisons against it ignore case.
         /// </summary>
         public static readonly string ProjectDeploymentExtension = ".asz";
         /// <summary>
         /// Extension of solution files; project paths are built as Root\Name\Name plus this
         /// extension.
         /// </summary>
         public static readonly string ProjectExtension = ".wvs";
         /// <summary>
         /// Static and therefore shared by both subclasses: it stays empty until the first RootPath
         /// read or an explicit set, and DeleteProjectRootPath clears it again.
         /// </summary>
         internal static string rootPath;

         /// <summary>
         /// Process-wide provider behind GetService; only the first non-null value passed to
         /// SetServiceProvider is kept.
         /// </summary>
         private static IServiceProvider innerServiceProvider;
         /// <summary>
         /// Lazily created singleton behind Instance; SetInstance can replace it.
         /// </summary>
         private static IProjectAccess instance;

         /// <summary>
         /// Cached after the first non-null lookup through GetService; a null result is not cached,
         /// so the lookup runs again on the next access.
         /// </summary>
         private IObjectStore objectStore;
         private IObjectStoreManager objectStoreManager;

         #endregion

         #region Properties

         /// <summary>
         /// Gets the path of the active project, having serialized an empty string if none is currently active
         /// </summary>
         public abstract string ActiveProjectPath { get; }

         /// <summary>
         /// Gets the directory where the project with the base settings is saved. This directory is used by the Atoms migration tool to create new application projects
         /// </summary>
         public abstract string BaseProjectPath { get; }

         /// <summary>
         /// Gets the directory where the project with the initial settings of the controller is saved.
         /// </summary>
         public abstract string InitialProjectPath { get; }

         /// <summary>
         /// Gets the path where the "pending update" package is stored (offering "Update solution manually")
         /// </summary>
         public abstract string NotActivatedPackagePath { get; }

         /// <summary>
         /// Gets the root path where all projects are contained
         /// </summary>
         public abstract string RootPath { get; set; }

         #endregion /properties

         #region Methods

         /// <summary>
         /// Provides the information for the current project
         /// </summary>
         /// <returns>The <see cref="ProjectInfo"/> for the actual project or null</returns>
         public abstract ProjectInfo GetActiveProjectInfo();

         /// <summary>
         /// Gets information about all contained projects, including the currently loaded one.
         /// </summary>
         /// <returns>An array of all <see cref="ProjectInfo"/>s</returns>
         /// <exception cref="ServiceNotFoundException">Is thrown if no instance of the <see cref="IObjectStore"/> has been provided via SetServiceProvider or SetService method</exception>
         public abstract IEnumerable<ProjectInfo> GetProjects();

         /// <summary>
         /// Merges all files found on device into the current project
         /// </summary>
         /// <param name="atomsServices">Provides services for Object Store and file system</param>
         /// <param name="progressEvent">Called when the progress changes</param>
        public abstract void MergeCurrentFilesToProject(IAtomsServices atomsServices, ProgressChangedEventHandler progressEvent);

         /// <summary>
         /// Determines whether an updated is required
         /// </summary>
         public abstract bool NeedProjectRootUpdate();
         
         /// <summary>
         /// Sets the LocalDeviceId for a given project.
         /// </summary>
         /// <param name="projectPath">The project path.</param>
         public abstract void SetLocalDeviceId(string projectPath);

         /// <summary>
         /// Updated the project root.
         /// </summary>
         public abstract void UpdateProjectRoot();

         /// <summary>
         /// Gets the way to access certain methods
         /// </summary>
         /// <value>
         /// The instance created based on the installation type.
         /// </value>
         public static IProjectAccess Instance
         {
             get
             {
                 if (instance == null)
                 {
                     // Development installations and the WorkVisual application get the variant
                     // whose paths are empty and which has no active project; every other
                     // installation gets the controller variant, which uses the registry and fixed
                     // drive paths.
                     if ((ApplicationEnvironment.Current.InstallationType == KRCInstallationType.DEVELOPMENT) || TheApplication.IsWorkVisualApplication)
                     {
                         instance = new WorkVisualProjectAccess();
                     }
                     else
                     {
                         instance = new ControllerProjectAccess();
                     }
                 }
                 // Once created, the instance is reused for the rest of the process, so the
                 // installation check runs only on the first access unless SetInstance replaces
                 // it.
                 return instance;
             }
         }
         
         /// <summary>
         /// Sets the instance (for testing only)
         /// </summary>
         /// <param name="projectAccess">The project access.</param>
         internal static void SetInstance(IProjectAccess projectAccess)
         {
            // Replaces the lazily created instance outright; null is accepted, and the next
            // Instance read then creates a fresh instance based on the installation type.
            instance = projectAccess;
         }

         /// <summary>
         /// Gets or sets the <see cref="IObjectStore"/> instance that is used to access projects
         /// </summary>
         public IObjectStore ObjectStore 
         {
             get
             {
                 // The null-coalescing assignment resolves the store once; if the provider has no
                 // IObjectStore, null is returned and the lookup is repeated next time. A provider
                 // that returns an object of another type makes the cast throw
                 // InvalidCastException.
                 return objectStore ?? (objectStore = (IObjectStore)GetService(typeof(IObjectStore)));
             }
             set
             {
                 // An explicit set bypasses the service provider; setting null makes the next read
                 // fall back to the provider again.
                 objectStore = value;
             }
         }

         /// <summary>
         /// Gets or sets the <see cref="IObjectStoreManager"/> instance that is used to access projects
         /// </summary>
         public IObjectStoreManager ObjectStoreManager
         {
             get
             {
                 // Resolved and cached the same way as ObjectStore; UpdateProjectVersion relies on
                 // this getter having filled the field before it uses the field directly.
                 return objectStoreManager ?? (objectStoreManager = (IObjectStoreManager)GetService(typeof(IObjectStoreManager)));
             }
             set
             {
                 objectStoreManager = value;
             }
         }

         /// <summary>
         /// Creates a file directory specified by the path parameter
         /// </summary>
         /// <param name="filePath">Path of a file, directory is created if it doesn't exist.</param>
         /// <exception cref="ArgumentException">Thrown if the specified file path doesn't define a valid directory.</exception>
         public static void CreateFileDirectory(string filePath)
         {
             // For example, C:\Root\Cell\Cell.wvs yields C:\Root\Cell, which is created together
             // with any missing parents; a bare file name such as Cell.wvs yields an empty string
             // and is rejected below.
             string directoryName = Path.GetDirectoryName(filePath);
             if (string.IsNullOrEmpty(directoryName))
             {
                 // A drive root such as C:\ also ends up here, because Path.GetDirectoryName
                 // returns null for it.
                 throw new ArgumentException("File path doesn't define a valid directory! " + filePath, "filePath");
             }

             var directory = new DirectoryInfo(directoryName);
             if (!directory.Exists)
             {
                 directory.Create();
             }
         }

         /// <summary>
         /// Deletes the contents of the root path.
         /// <para>
         /// This method is used for testing only!
         /// </para>
         /// </summary>
         public static void DeleteProjectRootPath()
         {
             // Deletes the whole tree recursively, including every project and package under the
             // root.
             if (!string.IsNullOrEmpty(rootPath) && Directory.Exists(rootPath))
             {
                 Directory.Delete(rootPath, true);
             }

             //Reset rootPath to ensure that the RootPath property gets the information again.
             rootPath = string.Empty;
         }

         /// <summary>
         /// Sets the underlying service provider (only if none is already set)
         /// </summary>
         /// <param name="serviceProvider">The service provider to use for ObjectStore access</param>
         /// <remarks>If multiple services should be provided, use a MultiServiceProvider instance</remarks>
         public static void SetServiceProvider(IServiceProvider serviceProvider)
         {
             if (innerServiceProvider == null && serviceProvider != null)
             {
                 // Later calls are ignored, even with a different provider, so the first
                 // registration stays in force for the whole process.
                 innerServiceProvider = serviceProvider;
             }
         }

         /// <summary>
         /// Creates a copy of a given project.<br/>
         /// The <paramref name="newName"/> has to be unique within all projects, unless <paramref name="overwrite"/> is true.
         /// </summary>
         /// <param name="projectInfo">The project to copy</param>
         /// <param name="newName">Projects new name, as well as the filename on the device. This value cannot be an empty string.</param>
         /// <param name="overwrite">If the new project shall override an existing one</param>
         /// <exception cref="IOException">If data linked in the project manifest cannot be retrieved</exception>
         /// <exception cref="InvalidOperationException">If overwrite is false and a project with the specified name already exists</exception>
         /// <returns>The newly created folder including the new project</returns>
         public string CopyProject(ProjectInfo projectInfo, string newName, bool overwrite)
         {
             // Only the project name is used to find the source; projectInfo.Path is ignored, so
             // the source is always the standard location that GetProjectPath derives from the
             // name.
             if (projectInfo == null)
             {
                 throw new ArgumentNullException("projectInfo");
             }
             if (string.IsNullOrEmpty(newName))
             {
                 throw new ArgumentNullException("newName");
             }
             string sourcePath = GetProjectPath(projectInfo.Name);
             return CopyProject(sourcePath, newName, overwrite);
         }

         /// <summary>
         /// Creates a copy of a given project.<br/>
         /// The <paramref name="newName"/> has to be unique within all projects, unless <paramref name="overwrite"/> is true.
         /// </summary>
         /// <param name="sourcePath">The path to the wvs or asz file.</param>
         /// <param name="newName">Projects new name, as well as the filename on the device. This value cannot be an empty string.</param>
         /// <param name="overwrite">If the new project shall override an existing one</param>
         /// <exception cref="IOException">If data linked in the project manifest cannot be retrieved</exception>
         /// <exception cref="InvalidOperationException">If overwrite is false and a project with the specified name already exists</exception>
         /// <returns>The newly created folder including the new project</returns>
         public string CopyProject(string sourcePath, string newName, bool overwrite)
         {
             if (string.IsNullOrEmpty(sourcePath))
             {
                 throw new ArgumentNullException("sourcePath");
             }
             if (string.IsNullOrEmpty(newName))
             {
                 throw new ArgumentNullException("newName");
             }

             // The case-insensitive extension check picks the branch: .asz sources are converted,
             // while everything else is copied byte for byte.
             bool asz = Path.GetExtension(sourcePath).Equals(ProjectDeploymentExtension, StringComparison.OrdinalIgnoreCase);

             // An exact, case-sensitive match on @BaseProject targets the base project file; any
             // other name goes through GetProjectPath, which itself maps BaseProject and
             // InitialProject and otherwise gives Root\newName\newName.wvs.
             string destinationPath = newName.Equals(baseprojectDirectoryName) ? BaseProjectPath : GetProjectPath(newName);
             // Only the target file is checked, so an existing folder without the .wvs file does
             // not block the copy.
             if (!overwrite && File.Exists(destinationPath))
             {
                 throw new InvalidOperationException("Project already exist! " + destinationPath);
             }

             // The target folder is created before conversion or copying, because neither step
             // creates it.
             CreateFileDirectory(destinationPath);
             
             if (asz)
             {
                 try
                 {
                     var converter = new AszConverter(ObjectStore);

                     // The conversion uses the shared ObjectStore, unlike ConvertAszToWvs, which
                     // creates and disposes its own store.
                     converter.CreateWvsUsingTempDirectory(sourcePath, destinationPath);
                 }
                 catch (Exception)
                 {
                     // When conversion fails, the raw .asz is still placed next to the intended
                     // .wvs (for example Root\Cell\Cell.asz) before the exception is rethrown, so
                     // the deployment file is kept in the project folder.
                     string newFileName = Path.ChangeExtension(destinationPath, ProjectDeploymentExtension);
                     File.Copy(sourcePath, newFileName, true);
                     throw;
                 }
             }
             else
             {
                 // With overwrite true an existing target is replaced; the earlier existence check
                 // already rejected the non-overwrite case.
                 File.Copy(sourcePath, destinationPath, true);
             }

             return destinationPath;
         }

         /// <summary>
         /// Tries to create a ProjectInfo for a specified project
         /// </summary>
         /// <param name="projectPath">The path of the project file</param>
         /// <param name="solutionMetaData">The meta data.</param>
         /// <returns>
         /// The information collected for the project or null it doesn't exist
         /// </returns>
         /// <exception cref="ArgumentNullException">If the specified project path is null</exception>
         public ProjectInfo CreatetProjectInfo([NotNull] string projectPath, ISolutionInfo solutionMetaData)
         {
             if (projectPath == null)
             {
                 throw new ArgumentNullException("projectPath");
             }

             if (solutionMetaData == null)
             {
                 // A project whose metadata could not be read gives null rather than a partial
                 // ProjectInfo; callers such as GetProjects filter these nulls out.
                 return null;
             }

             // The name comes from the file name and not from the metadata, so
             // C:\Root\Cell\Cell.wvs is named Cell whatever the solution calls itself, and
             // ChangedDate is the file's last write time.
             var proj = new ProjectInfo
             {
                 Name = Path.GetFileNameWithoutExtension(projectPath),
                 ProjectId = SolutionMetadataManager.GetSolutionIdentifier(solutionMetaData),
                 Description = solutionMetaData.Description,
                 Version = new BelneVel.Contracts.Version(SolutionMetadataManager.GetSolutionVersion(solutionMetaData)),
                 DeviceId = SolutionMetadataManager.GetExtendedInfoField(solutionMetaData, SolutionMetadataManager.PredefinedFields.DeviceId),
                 IsPinned = SolutionMetadataManager.GetSolutionIsPinned(solutionMetaData),
                 ChangedDate = File.GetLastWriteTime(projectPath),
                 Path = projectPath
             };
             
             int tmp;
             // The lease time is kept as an extended text field; a missing or non-numeric value,
             // such as an empty string or 12h, gives 0, while 30 gives 30.
             if (int.TryParse(SolutionMetadataManager.GetExtendedInfoField(solutionMetaData, SolutionMetadataManager.PredefinedFields.LeaseTime), out tmp))
             {
                 proj.ProjectLeaseTime = tmp;
             }
             else
             {
                 proj.ProjectLeaseTime = 0;
             }

             // The project type is decided in a fixed order, Active then Base then Initial, and
             // anything else is Deployed; the comparisons ignore case. In the WorkVisual variant
             // all three special paths are empty, so any non-empty path is classed as Deployed.
             if (projectPath.Equals(ActiveProjectPath, StringComparison.InvariantCultureIgnoreCase))
             {
                 proj.ProjectType = ProjectType.Active;
             }
             else if (projectPath.Equals(BaseProjectPath, StringComparison.InvariantCultureIgnoreCase))
             {
                 proj.ProjectType = ProjectType.Base;
             }
             else if (projectPath.Equals(InitialProjectPath, StringComparison.InvariantCultureIgnoreCase))
             {
                 proj.ProjectType = ProjectType.Initial;
             }
             else
             {
                 proj.ProjectType = ProjectType.Deployed;
             }

             DateTime date;
             // DateAccepted is parsed with the invariant culture and treated as UTC when it
             // carries no zone; unparsable or missing text gives DateTime.MinValue.
             proj.ActivationDate = DateTime.TryParse(solutionMetaData.DateAccepted, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out date) ? date : DateTime.MinValue;

             return proj;
         }

         /// <inheritdoc />
         public DateTime GetProjectLeaseDeployedDate(ProjectInfo projectInfo, bool isPackage)
         {
             // A new reader is built on every call from the current RootPath; the lookup itself
             // happens in ProjectLeasedMetadataReader.
             var info = new ProjectLeasedMetadataReader(RootPath);

             return info.ReadDeployedTimeForProject(projectInfo, isPackage);
         }

         /// <summary>
         /// Gets the options from currently available project.
         /// </summary>
         /// <returns>All the options declared in the solution configuration file</returns>
         /// <exception cref="InvalidOperationException">Is thrown if no project is currently loaded.</exception>
         public IEnumerable<IOptionDescription> GetOptionsFromActiveProject()
         {
             // The options come from the solution currently open in the shared ObjectStore, so a
             // solution must have been opened through that store first.
             if (!ObjectStore.Solution.IsOpen)
             {
                 throw new InvalidOperationException("No active project");
             }

             // A new services component is wrapped around the shared store on every call, and the
             // local device controller is located through it.
             var services = new AtomsServicesComponent(ObjectStore);
             return services.LocalDeviceController.Options;
         }

         /// <summary>
         /// Deletes a given project!
         /// </summary>
         /// <param name="projectInfo">
         /// The project to delete.<br/>
         /// This project must not be the active one!
         /// </param>
         /// <exception cref="IOException">
         /// <list type="bullet">
         /// <item>If valid access to the target path is not available</item>
         /// <item>If the specified project is the active one.</item>
         /// </list>
         /// </exception>
         public void DeleteProject(ProjectInfo projectInfo)
         {
             if (projectInfo == null)
             {
                 throw new ArgumentNullException("projectInfo");
             }

             // The whole folder that contains the project file is deleted recursively, together
             // with everything else stored in it, such as .asz copies or the @Backup.wvs file.
             string directoryInfo = Path.GetDirectoryName(projectInfo.Path);
             if (string.IsNullOrEmpty(directoryInfo))
             {
                 // A Path without a directory part, such as a bare file name, deletes nothing and
                 // returns quietly.
                 return;
             }

             var projPathTemp = new DirectoryInfo(directoryInfo);

             if (projPathTemp.Exists)
             {
                 projPathTemp.Delete(true);
             }
         }

         /// <summary>
         /// Extracts the Solution (.wvs) from the package.
         /// </summary>
         /// <param name="packageFullname">The package fullname.</param>
         /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
         /// <returns>name of the solution file name</returns>
         /// <exception cref="FormatException">If the provided file is no project file</exception>
         /// <exception cref="ArgumentException">If the project name is invalid, or if the solution element cannot be located in the package</exception>
         /// <exception cref="IOException">If the solution element of the package cannot be extracted successfully</exception>
         public string ExtractSolutionFile(string packageFullname, bool overwrite)
         {
             // A missing package file gives an empty string rather than an exception; the same
             // empty result is returned when the package holds no solution entry.
             if (!File.Exists(packageFullname))
             {
                 return string.Empty;
             }

             PackageInfo pkgInfo = GetPackageManifest(packageFullname);
             if (pkgInfo == null)
             {
                 throw new FormatException("Package manifest could not be read: " + packageFullname);
             }
             // The target is worked out from the manifest's ProjectInfo, so an explicit Path in
             // the manifest is used as is, and otherwise the name gives Root\Name\Name.wvs.
             string packagePath = GetProjectPath(pkgInfo.ProjectInfo);

             //check to see if project in package is on pin list.
             if (File.Exists(packagePath))
             {
                 // If a project with that path already exists and is pinned, it must not be
                 // replaced by a package, and the activation is refused with
                 // InvalidActivationProjectIsPinned.
                 ProjectInfo projInfo = GetProjectInfo(packagePath);
                 if (projInfo != null && projInfo.IsPinned)
                 {
                     throw ErrorHelper.CreateException(ExceptionSource.Package, ErrorCode.InvalidActivationProjectIsPinned, null, new[] { projInfo.ToString() });
                 }
             }
             
             // The package is opened a second time here, after GetPackageManifest closed its own
             // handle, and stays open while the entry is validated and extracted.
             using (var package = new PackageFile(packageFullname, true))
             {
                 // The manifest read from the file is checked against the same file, so this
                 // mainly catches entries that fail ValidateEntries; in the controller override it
                 // also rejects packages meant for another device.
                 if (!IsPackageValid(pkgInfo, package))
                 {
                     throw ErrorHelper.CreateException(ExceptionSource.Deployment, ErrorCode.InvalidPackage, null, new[] { pkgInfo.ToString() });
                 }

                //No extraction of solution directory
                for (int index = 0; index < package.Entries.Count; index++)
                {
                    // Entries are scanned in order and only the first solution entry is extracted;
                    // any later solution entries are ignored.
                    PackageElementManifest pem = GetSolution(package.Entries[index]);
                    if (pem != null)
                    {
                        // found the project, now we extract it
                        return ExtractSolutionToDestination(pkgInfo.ProjectInfo.Name, package, index, pem, overwrite);
                    }
                }
             }

             return String.Empty;
         }

         /// <summary>
         /// Gets the file stream for the package. The caller is responsible for closing the stream
         /// </summary>
         /// <param name="packageInfo">The package to obtain the file stream for</param>
         /// <returns>null if the file does not exist or is not readable</returns>
         /// <exception cref="ArgumentNullException">Thrown if the input parameter is null</exception>
         public FileStream GetPackageFileStream(PackageInfo packageInfo)
         {
             if (packageInfo == null)
             {
                 throw new ArgumentNullException("packageInfo");
             }

             var filePath = GetPackagePath(packageInfo);

             if (!File.Exists(filePath))
             {
                 return null;
             }

             return new FileStream(filePath, FileMode.Open, FileAccess.Read);
         }

         /// <summary>
         /// Tries to get the package manifest.
         /// </summary>
         /// <param name="path">The path to the package.</param>
         /// <returns>The manifest or null if non available</returns>
         public PackageInfo GetPackageManifest(string path)
         {
             // Only a missing or unreadable manifest gives null: the three exception types are
             // logged as warnings, and any other exception, such as the file not being found,
             // propagates to the caller.
             try
             {
                 using (var file = new PackageFile(path, true))
                 {
                     // The manifest text is deserialized with the data contract serializer into a
                     // PackageInfo.
                     return DataContractSerializerHelper.DeserializeFromString<PackageInfo>(file.Manifest);
                 }
             }
             catch (NotSupportedException nex)
             {
                 DebugLogger.WriteWarning(logCategory, string.Format("Could not get package manifest because of not supported package {0}: {1}", path, nex.Message));
             }
             catch (InvalidDataException idex)
             {
                 DebugLogger.WriteWarning(logCategory, string.Format("Could not get package manifest because of invalid data in package {0}: {1}", path, idex.Message));
             }
             catch (EndOfStreamException eosex)
             {
                 DebugLogger.WriteWarning(logCategory, string.Format("Could not get package manifest because of end of stream in package {0}: {1}", path, eosex.Message));
             }
             return null;
         }

         /// <summary>
         /// Gets the path where the package is stored/located
         /// </summary>
         /// <param name="manifest">Package manifest information</param>
         /// <returns>The path to the package</returns>
         /// <exception cref="ArgumentNullException">Thrown if the input manifest is null</exception>
         public virtual string GetPackagePath(PackageInfo manifest)
         {
             // The overload below with RootPath gives Root\DeviceId.pkg, for example
             // C:\Root\abc.pkg for device id abc.
             return GetPackagePath(manifest, RootPath);
         }

         /// <summary>
         /// Gets the path where the package is/should be located
         /// </summary>
         /// <param name="manifest">Package manifest information</param>
         /// <param name="directory">The directory.</param>
         /// <returns>The path to the package</returns>
         /// <exception cref="ArgumentNullException">Thrown if the input manifest is null</exception>
         public virtual string GetPackagePath(PackageInfo manifest, string directory)
         {
             if (manifest == null)
             {
                 throw new ArgumentNullException("manifest");
             }

             // The package file name comes only from the device id, so each device has one package
             // slot per directory, and a new package for the same device replaces the old one.
             return Path.Combine(directory, manifest.DeviceId + ".pkg");
         }

         /// <summary>
         /// Gets all available packages in the <see cref="RootPath"/>
         /// </summary>
         /// <param name="projectInfo">Project whose packages are searched for.</param>
         /// <returns>Array of the packages available in the RootPath</returns>
         public PackageInfo[] GetPackages(ProjectInfo projectInfo)
         {
             if (projectInfo == null)
             {
                 throw new ArgumentNullException("projectInfo");
             }

             // A root folder that has not been created yet gives an empty array rather than an
             // exception.
             var rootDirectory = new DirectoryInfo(RootPath);
             if (!rootDirectory.Exists)
             {
                 return new PackageInfo[0];
             }

             FileInfo[] fileList = rootDirectory.GetFiles("*.pkg", SearchOption.TopDirectoryOnly);
             var list = new List<PackageInfo>(fileList.Length);
             // Every top-level .pkg file is opened to read its manifest; unreadable manifests are
             // dropped as null, and only packages whose ProjectInfo.ProjectId equals the given
             // project's id remain.
             list.AddRange(fileList.Select(fi => GetPackageManifest(fi.FullName)).Where(packageManifest => packageManifest != null && packageManifest.ProjectInfo.ProjectId == projectInfo.ProjectId));

             return list.ToArray();
         }

         /// <summary>
         /// Tries to create a ProjectInfo for a specified project
         /// </summary>
         /// <param name="projectPath">The projects path to get the information from</param>
         /// <returns>
         /// The information collected for the project or null it doesn't exist
         /// </returns>
         /// <exception cref="ArgumentException">If the specified project path is empty</exception>
         /// <exception cref="ServiceNotFoundException">Is thrown if no instance of the <see cref="IObjectStore"/> has been provided via SetServiceProvider or SetService method</exception>
         public ProjectInfo GetProjectInfo(string projectPath)
         {
             return GetProjectInfo(projectPath, false);
         }

         /// <summary>
         /// Tries to create a ProjectInfo for a specified project
         /// </summary>
         /// <param name="projectPath">The projects path to get the information from</param>
         /// <param name="ignoreRegistryforActiveProject">If it must be ignored the current project Registry information and is needed to read the metadata (for example: Checking if the active project has a update)</param>
         /// <returns>
         /// The information collected for the project or null it doesn't exist
         /// </returns>
         /// <exception cref="ArgumentException">If the specified project path is empty</exception>
         /// <exception cref="ServiceNotFoundException">Is thrown if no instance of the <see cref="IObjectStore"/> has been provided via SetServiceProvider or SetService method</exception>
         public ProjectInfo GetProjectInfo(string projectPath, bool ignoreRegistryforActiveProject)
         {
             if (String.IsNullOrEmpty(projectPath))
             {
                 throw new ArgumentException("Must not be Null or Empty!", "projectPath");
             }
             if (!File.Exists(projectPath))
             {
                 return null;
             }
             // The active project is answered from the registry through GetActiveProjectInfo
             // instead of reading the file's metadata; the flag forces the metadata read, for
             // example to compare the active project with an update. The path comparison ignores
             // case.
             if (!ignoreRegistryforActiveProject && projectPath.Equals(ActiveProjectPath, StringComparison.OrdinalIgnoreCase))
             {
                 return GetActiveProjectInfo();
             }
             // The ObjectStore getter tries the service provider first, so this throws only when
             // no provider supplied an IObjectStore.
             if (ObjectStore == null)
             {
                 throw new ServiceNotFoundException("ObjectStore not available!", "IObjectStore");
             }
             // Any failure to read the metadata, such as a locked or damaged solution file, is
             // logged and turned into null, so callers can treat broken projects like missing
             // ones.
             try
             {
                 ISolutionInfo metadata = ObjectStore.Solution.GetMetadata(projectPath);

                 return CreatetProjectInfo(projectPath, metadata);
             }
             catch (Exception ex)
             {
                DebugLogger.WriteError(ex, "Error getting ProjectInfo for: " + projectPath);
            }
             
             return null;
         }

         /// <summary>
         /// Gets the path where the project of the given project information can be located. This can be the <see cref="NotActivatedPackagePath"/>, the <see cref="BaseProjectPath"/>, the <see cref="InitialProjectPath"/>, a project folder from the root, or a path defined in the project information itself.
         /// </summary>
         /// <param name="projectInfo">The project information to get the file for</param>
         /// <returns>A string containing the path or <see cref="string.Empty"/> if no file in <see cref="RootPath"/> matches the manifest</returns>
         public string GetProjectPath(ProjectInfo projectInfo)
         {
             if (projectInfo == null)
             {
                 throw new ArgumentNullException("projectInfo");
             }
             // The name is checked even when an explicit Path is given, so a ProjectInfo named
             // @Something or Cell. is rejected before its Path is looked at.
             if (!IsProjectNameValid(projectInfo.Name))
             {
                 throw new ArgumentException("Invalid project name: " + projectInfo.Name, "projectInfo");
             }

             // An explicit Path always wins; without one, the location is derived from the name as
             // in the overload below.
             if (string.IsNullOrEmpty(projectInfo.Path))
             {
                 return GetProjectPath(projectInfo.Name);
             }
             return projectInfo.Path;
         }

         /// <summary>
         /// Gets the path where the project of the given project information can be located. This can be the <see cref="NotActivatedPackagePath"/>, the <see cref="BaseProjectPath"/>, the <see cref="InitialProjectPath"/>, or a project folder from the root
         /// </summary>
         /// <param name="projectName">The project information to get the file for</param>
         /// <returns>A string containing the path or <see cref="string.Empty"/> if no file in <see cref="RootPath"/> matches the manifest</returns>
         public string GetProjectPath(string projectName)
         {
             if (string.IsNullOrEmpty(projectName))
             {
                 throw new ArgumentException("Project name is not specified!", "projectName");
             }

             // The reserved names map to their fixed locations whatever their case, so baseproject
             // also gives BaseProjectPath.
             if (projectName.Equals(baseProjectName, StringComparison.InvariantCultureIgnoreCase))
             {
                 return BaseProjectPath;
             }

             if (projectName.Equals(initialProjectName, StringComparison.InvariantCultureIgnoreCase))
             {
                 return InitialProjectPath;
             }
             
             // A regular project lives in a folder named after itself: for the name Cell this
             // gives Root\Cell\Cell.wvs.
             return Path.Combine(Path.Combine(RootPath, projectName), projectName + ProjectExtension);
         }

         /// <summary>
         /// Checks if the <see cref="ProjectInfo"/> argument contains the minimum requirements for a valid project info to display
         /// </summary>
         /// <param name="projectInfo">The project information to check</param>
         /// <returns>True if the project information is minimal valid; otherwise false</returns>
         public bool IsProjectInfoAvailable(ProjectInfo projectInfo)
         {
             // The check covers only that the object exists, has a path and that the file is on
             // disk; the metadata is not opened.
             return (projectInfo != null) && (projectInfo.Path != null) && File.Exists(projectInfo.Path);
         }

         /// <summary>
         /// Gets the next available service.
         /// </summary>
         /// <param name="serviceType">Specifies an object that represents the type of service object to get.</param>
         /// <returns>A reference to a service object; or null if the service object is not available.</returns>
         public object GetService(Type serviceType)
         {
             // Before SetServiceProvider has run, every lookup gives null, which the ObjectStore
             // properties then report as missing services.
             if (innerServiceProvider == null)
             {
                 return null;
             }

             return innerServiceProvider.GetService(serviceType);
         }

         /// <summary>
         /// Checks whether a specified project is the active one
         /// </summary>
         /// <param name="projectInfo">The project information to check</param>
         /// <returns>
         /// True if the project information is passed belongs to the active project; otherwise false
         /// </returns>
         /// <exception cref="ArgumentNullException">Is thrown if projectInfo is null</exception>
         /// <exception cref="InvalidOperationException">Is thrown if the Name of the project information is null or empty</exception>
         public virtual bool IsActiveProject(ProjectInfo projectInfo)
         {
             if (projectInfo == null)
             {
                 throw new ArgumentNullException("projectInfo");
             }
             if (String.IsNullOrEmpty(projectInfo.Name))
             {
                 throw new InvalidOperationException("projectInfo.Name");
             }

             // The active project is read from the controller's registry entry; the names are
             // compared ignoring case, so cell and Cell count as the same project.
             ProjectInfo actProj = GetActiveProjectInfo();

             return actProj != null && projectInfo.Name.Equals(actProj.Name, StringComparison.OrdinalIgnoreCase);
         }

         /// <summary>
         /// Checks whether the package is the pending update for the given project
         /// </summary>
         /// <param name="projectInfo">The project information to check</param>
         /// <returns>
         /// True if the project information of the given project belongs to the pending update; otherwise false
         /// </returns>
         public bool IsNotActivatedPackage(ProjectInfo projectInfo)
         {
             PackageInfo packageInfo;
             // The found package is discarded; only whether a matching pending package exists is
             // returned.
             return TryGetNotActivatedPackage(projectInfo, out packageInfo);
         }

         /// <summary>
         /// Checks if the supplied package is valid, i.e. if it can be deployed
         /// </summary>
         /// <param name="packageInfo">The package to check</param>
         /// <returns>True if the package is valid, otherwise false</returns>
         /// <exception cref="ArgumentNullException">
         /// <list type="bullet">
         /// <item>Thrown if the argument packageInfo is null</item>
         /// <item>Thrown if the storage path for the package is empty or null</item>
         /// </list>
         /// </exception>
         public bool IsPackageValid(PackageInfo packageInfo)
         {
             // The package is looked up at Root\DeviceId.pkg; the manifest is then compared with
             // what that file contains.
             return IsPackageValid(packageInfo, GetPackagePath(packageInfo));
         }

         /// <summary>
         /// Check if a package file is valid
         /// </summary>
         /// <param name="packageInfo">The manifest the package must satisfy to be valid</param>
         /// <param name="path">The path to the package file</param>
         /// <returns>True if the package is valid and matches the manifest, otherwise false</returns>
         /// <exception cref="ArgumentNullException">Thrown if the specified path is null or empty</exception>
         public bool IsPackageValid(PackageInfo packageInfo, string path)
         {
             if (String.IsNullOrEmpty(path))
             {
                 throw new ArgumentNullException("path");
             }

             // The package file is opened only for the check and closed again by the using block.
             using (var package = new PackageFile(path, true))
             {
                 return IsPackageValid(packageInfo, package);
             }
         }

         /// <summary>
         /// Check if a package is valid
         /// </summary>
         /// <param name="packageInfo">The manifest the package must satisfy to be valid</param>
         /// <param name="package">The package representation to check</param>
         /// <returns>True if the package is valid and matches the manifest, otherwise false</returns>
         /// <exception cref="ArgumentNullException">Thrown if the input manifest or package is null</exception>
         public virtual bool IsPackageValid(PackageInfo packageInfo, PackageFile package)
         {
             if (packageInfo == null)
             {
                 throw new ArgumentNullException("packageInfo");
             }
             if (package == null)
             {
                 throw new ArgumentNullException("package");
             }
             
             // The manifests are compared on copies with Path cleared, so a project stored at
             // another location still counts as the same package.
             PackageInfo expectedPI = new PackageInfo(packageInfo);
             PackageInfo actualPI = null;
             try
             {
                 // The three exception types below are logged and leave actualPI null, which makes
                 // the package invalid; any other exception propagates.
                 actualPI = DataContractSerializerHelper.DeserializeFromString<PackageInfo>(package.Manifest);
             }
             catch (NotSupportedException nex)
             {
                 DebugLogger.WriteWarning(logCategory, string.Format("Could not get package manifest because of not supported package {0}: {1}", package.FullName, nex.Message));
             }
             catch (InvalidDataException idex)
             {
                 DebugLogger.WriteWarning(logCategory, string.Format("Could not get package manifest because of invalid data in package {0}: {1}", package.FullName, idex.Message));
             }
             catch (EndOfStreamException eosex)
             {
                 DebugLogger.WriteWarning(logCategory, string.Format("Could not get package manifest because of end of stream in package {0}: {1}", package.FullName, eosex.Message));
             }
             
             if (actualPI == null)
             {
                 return false;
             }

             if (actualPI.ProjectInfo != null)
             {
                 actualPI.ProjectInfo.Path = null;
             }
             if (expectedPI.ProjectInfo != null)
             {
                 expectedPI.ProjectInfo.Path = null;
             }
             // ValidateEntries runs first and short-circuits the check; the manifests are then
             // compared with PackageInfo's == operator on the path-free copies.
             return package.ValidateEntries() && expectedPI == actualPI;
         }

         /// <summary>
         /// Gets a value indicating whether a project with the specified name is currently known to the controller
         /// </summary>
         /// <param name="projectName">The name of the project to check</param>
         /// <returns>True if the controller knows a project with the specified name; false if not</returns>
         /// <exception cref="ArgumentNullException">If projectName is null or empty</exception>
         /// <exception cref="ServiceNotFoundException">Is thrown if no instance of the <see cref="IObjectStore"/> has been provided via SetServiceProvider or SetService method</exception>
         public bool IsProjectKnown(string projectName)
         {
             if (string.IsNullOrEmpty(projectName))
             {
                 throw new ArgumentNullException("projectName");
             }

             // A name is known only if its file exists and its info can be built; a file whose
             // metadata cannot be read counts as unknown, because GetProjectInfo gives null in
             // that case.
             return GetProjectInfo(GetProjectPath(projectName)) != null;
         }

         /// <summary>
         /// Checks whether the specified name is valid for a project
         /// </summary>
         /// <param name="projectName">The name to check</param>
         /// <returns>True if the project name is valid; otherwise false</returns>
         /// <exception cref="ArgumentNullException">If the specified project name is null</exception>
         public bool IsProjectNameValid(string projectName)
         {
             if (projectName == null)
             {
                 throw new ArgumentNullException("projectName");
             }
             if (projectName.Length == 0)
             {
                 return false;
             }
             else
             {
                // Unless the AllowNonAsciiCharactersInProjectName setting flag is on, any
                // character with a code above 255 makes the name invalid.
                var allowNonAsciiChars = true;
                //only Ascii characters 
                if (!AppSettings.Flag("AllowNonAsciiCharactersInProjectName"))
                { 
                    allowNonAsciiChars = !projectName.Any(x => x > 255);
                }

                // All of these must hold. For example, Cell_1 passes, while @Cell fails on the
                // first character, Cell. and Cell with a trailing blank fail on the ending, Cell/1
                // fails on an invalid file name character, and a name made only of symbols such as
                // +++ fails the letter, digit or punctuation test.
                return projectName[0] != '@' // Cannot start with '@'
                    && projectName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 // Cannot contain any invalid filename character
                    && (projectName.Any(char.IsLetterOrDigit) || projectName.Any(char.IsPunctuation)) // Must contain alphanumerics and/or punctuations
                    && !projectName.EndsWith(".") // Not allow point at the end.
                    && !projectName.EndsWith(" ") // Not allow blank at the end.
                    && allowNonAsciiChars;
             }                
         }

         /// <summary>
         /// Renames the project - copies project to new directory and then deletes previous project.
         /// </summary>
         /// <param name="projectInfo">The project to rename</param>
         /// <param name="newName">Project New name</param>
         /// <exception cref="IOException">
         /// <list type="bullet">
         /// <item>If valid access to the target path is not available</item>
         /// <item>If the specified project is the active one.</item>
         /// </list>
         /// </exception>
         public void RenameProject(ProjectInfo projectInfo, string newName)
         {
             // The copy runs without overwrite, so an existing project with the new name makes it
             // throw before anything is deleted. The source is found from the name, while the
             // deletion below removes the folder of projectInfo.Path.
             CopyProject(projectInfo, newName, false);
             DeleteProject(projectInfo);
         }

         /// <summary>
         /// Sets the project description.
         /// </summary>
         /// <param name="projectPath">The path/.</param>
         /// <param name="newDescription">The new description.</param>
         /// <exception cref="FileNotFoundException">If the specified project does not exist!</exception>
         /// <exception cref="InvalidOperationException">If no metadata is available for the specified project!</exception>
         /// <exception cref="ArgumentException">If the specified project path is empty</exception>
         /// <exception cref="ServiceNotFoundException">Is thrown if no instance of the <see cref="IObjectStore"/> has been provided via SetServiceProvider or SetService method</exception>
         public void SetProjectDescription(string projectPath, string newDescription)
         {
             if (String.IsNullOrEmpty(projectPath))
             {
                 throw new ArgumentException("Must not be Null or Empty!", "projectPath");
             }
             if (ObjectStore == null)
             {
                 throw new ServiceNotFoundException("ObjectStore not available!", "IObjectStore");
             }
             if (!File.Exists(projectPath))
             {
                 throw new FileNotFoundException("Project not found!", projectPath);
             }

             // The metadata is read straight from the file through the shared store, without
             // opening the solution.
             ISolutionInfo solutionInfo = ObjectStore.Solution.GetMetadata(projectPath);
             if (solutionInfo == null)
             {
                 throw new InvalidOperationException("No metadata available for project " + projectPath);
             }

             solutionInfo.Description = newDescription;
             // The metadata must be saved explicitly, or the changed description would not reach
             // the file.
             solutionInfo.Save();
         }

         /// <summary>
         /// Sets the project is pinned flag.
         /// </summary>
         /// <param name="projectPath">The path of the project to set is pinned flag.</param>
         /// <param name="isPinned">Is pinned flag to be set.</param>
         /// <exception cref="FileNotFoundException">If the specified project does not exist!</exception>
         /// <exception cref="InvalidOperationException">If no metadata is available for the specified project!</exception>
         /// <exception cref="ArgumentException">If the specified project path is empty</exception>
         /// <exception cref="ServiceNotFoundException">Is thrown if no instance of the <see cref="IObjectStore"/> has been provided via SetServiceProvider or SetService method</exception>
         public void SetProjectIsPinned(string projectPath, bool isPinned)
         {
             if (String.IsNullOrEmpty(projectPath))
             {
                 throw new ArgumentException("Must not be Null or Empty!", "projectPath");
             }
             if (ObjectStore == null)
             {
                 throw new ServiceNotFoundException("ObjectStore not available!", "IObjectStore");
             }
             if (!File.Exists(projectPath))
             {
                 throw new FileNotFoundException("Project not found!", projectPath);
             }

             ISolutionInfo solutionInfo = ObjectStore.Solution.GetMetadata(projectPath);
             if (solutionInfo == null)
             {
                 throw new InvalidOperationException("No metadata available for project " + projectPath);
             }
             // Writing the flag, and anything that persists it, is left to
             // SolutionMetadataManager; nothing is saved here.
             SolutionMetadataManager.SetSolutionIsPinned(solutionInfo, isPinned);            
         }

         /// <summary>
         /// Tries to get the package that is the pending update for the given project
         /// </summary>
         /// <param name="projectInfo">The project information to check</param>
         /// <param name="packageInfo">It returns the package information</param>
         /// <returns>Returns if possible to get or not the package information</returns>
         public virtual bool TryGetNotActivatedPackage(ProjectInfo projectInfo, out PackageInfo packageInfo)
         {
             // There is only one pending package slot, so at most one project can have a
             // not-activated package at a time; the WorkVisual variant gives an empty path here,
             // which never exists as a file.
             string packagePath = NotActivatedPackagePath;
             if (File.Exists(packagePath))
             {
                 packageInfo = GetPackageManifest(packagePath);
                 if (packageInfo != null)
                 {
                     ProjectInfo pi = packageInfo.ProjectInfo;
                     // All three values must match: the project id, the version (compared with the
                     // Version equality operator) and the name (compared ordinally, with case).
                     if (pi.ProjectId == projectInfo.ProjectId &&
                         pi.Version == projectInfo.Version &&
                         pi.Name == projectInfo.Name)
                     {
                         return true;
                     }
                 }
             }
             // The out value is always assigned, and it is null whenever the result is false,
             // including when the manifest matched a different project.
             packageInfo = null;
             return false;
         }

         /// <summary>
         /// Converts the aszPath file to a wvs into the actual user/WorkVisual path.
         /// </summary>
         /// <param name="aszPath">The path of the asz file to convert..</param>
         /// <returns>
         /// The converted file
         /// </returns>
         public string ConvertAszToWvs(string aszPath)
         {
             // A missing source gives null, unlike ExtractSolutionFile, which gives an empty
             // string.
             if (!File.Exists(aszPath))
             {
                 return null;
             }

             string newFileName;
             // A separate store is created and disposed for the conversion, so the shared
             // ObjectStore and any solution open in it are left alone.
             using (var store = ObjectStoreManager.Create())
             {
                 var converter = new AszConverter(store);
                 // The result sits beside the source: C:\Drop\Cell.asz becomes C:\Drop\Cell.wvs.
                 newFileName = Path.ChangeExtension(aszPath, ProjectExtension);

                 converter.CreateWvsUsingTempDirectory(aszPath, newFileName);
             }

             return newFileName;
         }

         /// <inheritdoc />
         public Contracts.Version UpdateProjectVersion(ProjectInfo projectInfo)
         {
             // Reading the property resolves the manager lazily and stores it in the field, which
             // is why the field can be used directly below.
             if (ObjectStoreManager == null)
             {
                 throw new NullReferenceException("objectStoreManager is null");
             }

             string version;
             using (var store = objectStoreManager.Create())
             {
                // The project is opened in a fresh store, its version is prepared for deployment,
                // and the resulting Version field is read back, saved and closed before the store
                // is disposed.
                store.Solution.Open(projectInfo.Path);
                SolutionMetadataManager.PrepareVersionForDeployment(store.Solution);
                version = SolutionMetadataManager.GetExtendedInfoField(store.Solution, SolutionMetadataManager.PredefinedFields.Version);

                store.Solution.Save();
                store.Solution.Close();
            }

             // The version returned is the one read back from the saved solution, not the one in
             // projectInfo.
             return new Contracts.Version(version);
         }

         #endregion
         #region Protected Constructors

         /// <summary>
         /// Initializes a new instance of the <see cref="ProjectAccess"/> class.
         /// </summary>
         protected ProjectAccess()
         {
         }

         #endregion /constructor

         #region Private Members

         /// <summary>
         /// Selects the solution entry of a package: only .asz or .wvs entries are considered, and
         /// among these only entries whose manifest ElementType equals Solution, ignoring case.
         /// </summary>
         private static PackageElementManifest GetSolution(PackageEntry entry)
         {
             string fileExtension = Path.GetExtension(entry.Name);
             PackageElementManifest pem = null;

             //Ignore anything other than asz and wvs files
             if (!(ProjectDeploymentExtension.Equals(fileExtension, StringComparison.OrdinalIgnoreCase) || ProjectExtension.Equals(fileExtension, StringComparison.OrdinalIgnoreCase)))
             {
                 return pem;
             }
                 
             // Deserialization runs only for entries with a solution extension, so manifests of
             // other entries are never parsed here.
             pem = DataContractSerializerHelper.DeserializeFromString<PackageElementManifest>(entry.Manifest);
             if (pem == null || !pem.ElementType.Equals("Solution", StringComparison.OrdinalIgnoreCase))
             {
                 // not your project
                 return null;
             }
             return pem;
         }

         /// <summary>
         /// Extracts the solution to destination.
         /// </summary>
         /// <param name="projectName">Name of the project.</param>
         /// <param name="packageFile">The package file.</param>
         /// <param name="index">The index.</param>
         /// <param name="pem">The pem.</param>
         /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
         /// <returns>The project path.</returns>
         private string ExtractSolutionToDestination(string projectName, PackageFile packageFile, int index, PackageElementManifest pem, bool overwrite)
         {
             // Extracts one package entry into the temp folder, then copies or converts it into
             // the project location, with a backup and restore of an existing project when
             // overwriting. It returns the path CopyProject produced.
             string projectPath = GetProjectPath(projectName);
             string backupPath = null;

             if (overwrite)
             {
                 //If we're overwriting an existing project, we need to make a backup of the project and restore it if we fail.
                string targetPath = Path.Combine(Path.GetDirectoryName(projectPath), BackupWvs);
                 // A leftover backup from an earlier run is removed first, because File.Move
                 // throws if the target already exists.
                 FileExtended.DeleteIfExisting(targetPath);
                 if (File.Exists(projectPath))
                 {
                     // The current project is moved aside rather than copied, so the project
                     // location is free for the new file, and the old one can be moved back if the
                     // extraction fails.
                     File.Move(projectPath, targetPath);
                     backupPath = targetPath;
                 }
             }

             // Extract the solution file
             string outputPath = Path.GetTempPath();

             // The file that the extraction will write (named by ActionParameter in the temp
             // folder) is removed first, so an old file does not block the extraction.
             string previousOutputFile = Path.Combine(outputPath, pem.ActionParameter);
             // The deletion only happens when the resolved path stays inside the temp folder; an
             // ActionParameter that is rooted or climbs out with .. resolves elsewhere and is left
             // alone.
             if (IsInsideDirectory(previousOutputFile, outputPath))
             {
                 FileExtended.DeleteIfExisting(previousOutputFile);
             }

             FileInfo fileInfo = null;
             try
             {
                 // The entry is extracted into the temp folder, and the returned file is handed to
                 // CopyProject, which converts an .asz or copies a .wvs to Root\Name\Name.wvs.
                 fileInfo = packageFile.Extract(index, outputPath, false);
                 // copy the solution to the project destination
                 projectPath = CopyProject(fileInfo.FullName, projectName, overwrite);
             }
             catch (Exception)
             {
                 if (backupPath != null)
                 {
                     // Whatever was partly written at the project path is removed before the
                     // moved-aside original is put back, since File.Move will not replace an
                     // existing file.
                     FileExtended.DeleteIfExisting(projectPath);
                     File.Move(backupPath, projectPath);
                 }
                 throw;
             }
             finally
             {
                 if (fileInfo != null)
                 {
                     // The extracted temp file is always removed, on success or failure, after
                     // CopyProject has made its own copy.
                     fileInfo.Delete();
                 }
             }
             return projectPath;
         }

         private static bool IsInsideDirectory(string path, string directory)
         {
             string fullDirectory = Path.GetFullPath(directory);
             // A trailing separator is added so that the check works on whole folder names: with
             // directory C:\Temp, the path C:\Temp2\a is not counted as inside, because it does
             // not start with C:\Temp\.
             if (!fullDirectory.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
             {
                 fullDirectory += Path.DirectorySeparatorChar;
             }
             // Both sides are made absolute first, so relative parts like .. are resolved before
             // the prefix test, which ignores case.
             return Path.GetFullPath(path).StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase);
         }

         #endregion

         #region Nested Classes

         /// <summary>
         /// Variant used on controller installations: the active project is kept in the registry,
         /// the initial project sits at a fixed drive path, and projects from the old package
         /// layout can be migrated into the project root.
         /// </summary>
         private class ControllerProjectAccess : ProjectAccess
         {
             #region Instance

             /// <summary>
             /// Number of rotated backups kept by GetUpdateBackupDir, beyond the most recent one.
             /// </summary>
             private const int UpdateBackupDirs = 5;
             private static readonly string baseprojectPath = @"@BaseProject\BaseProject" + ProjectExtension;
             /// <summary>
             /// Absolute path, so the initial project stays in the same place whatever the root is.
             /// </summary>
             private static readonly string initialprojectPath = @"D:\InitialProject\InitialProject" + ProjectExtension;
             /// <summary>
             /// Location of the old layout, which is organised as version folders containing
             /// project folders; NeedProjectRootUpdate and UpdateProjectRoot read it.
             /// </summary>
             private static readonly string oldPackageRootPath = @"C:\KRC\User\PackageRoot";

             #endregion

             /// <summary>
             /// Filled on the first read of NotActivatedPackagePath and reused afterwards.
             /// </summary>
             private string notActivatedPackagePath;

             #region Properties

             /// <summary>
             /// Gets the path of the active project, having serialized an empty string if none is currently active
             /// </summary>
             public override string ActiveProjectPath
             {
                 get
                 {
                     // The registry is read on every access, so this reflects changes made through
                     // SetCurrentProjectInfo without any caching; an invalid stored name makes
                     // GetProjectPath throw here.
                     using (var wvKey = new WorkVisualRegistryKeyHelper())
                     {
                         ProjectInfo projInfo = wvKey.GetCurrentProjectInfo();
                         return projInfo == null ? string.Empty : GetProjectPath(projInfo) ?? string.Empty;
                     }
                 }
             }

             /// <summary>
             /// Gets the directory where the project with the base settings is saved. This directory is used by the Atoms migration tool to create new application projects
             /// </summary>
             public override string BaseProjectPath
             {
                 get
                 {
                    // The base project path is always derived from the current RootPath.
                    return Path.Combine(RootPath, baseprojectPath);
                 }
             }

             /// <summary>
             /// Gets the directory where the project with the initial settings of the controller is saved.
             /// </summary>
             public override string InitialProjectPath
             {
                 get { return initialprojectPath; }
             }

             /// <summary>
             /// Gets the path where the "pending update" package is stored (offering "Update solution manually")
             /// </summary>
             public override string NotActivatedPackagePath
             {
                 get
                 {
                     if (string.IsNullOrEmpty(notActivatedPackagePath))
                     {
                         // The pending package slot is Root\<this device's id>.pkg, the same name
                         // GetPackagePath gives a manifest whose DeviceId is this device's id.
                         notActivatedPackagePath = Path.Combine(RootPath, WorkVisualRegistryKeyHelper.Id + ".pkg");
                     }
                     return notActivatedPackagePath;
                 }
             }

             /// <summary>
             /// Gets or sets the root path where all projects are contained
             /// </summary>
             public override string RootPath
             {
                 get
                 {
                     // The root is computed only while the shared field is empty; once set, by the
                     // getter or the setter, it stays until DeleteProjectRootPath clears it.
                     if (string.IsNullOrEmpty(ProjectAccess.rootPath))
                     {
                            // The ProjectRootPath app setting is used only when no user data
                            // directory is configured, because the next step overrides it.
                            var projectRootPath = ConfigurationManager.AppSettings["ProjectRootPath"];

                            if (projectRootPath != null)
                                ProjectAccess.rootPath = projectRootPath.ToString();

                            //always priorized over ProjectRootPath appsettings
                            if (!string.IsNullOrEmpty(ApplicationEnvironment.Current.UserDataDirectory))
                            { 
                                // With a user data directory such as D:\UserData, the root becomes
                                // D:\UserData\ProjectRoot.
                                ProjectAccess.rootPath = Path.Combine(ApplicationEnvironment.Current.UserDataDirectory, "ProjectRoot");
                            }

                            if (string.IsNullOrEmpty(ProjectAccess.rootPath))
                            {
                                // Last fallback when neither source gave a value: a ProjectRoot
                                // folder in the user's temp directory.
                                ProjectAccess.rootPath = Path.Combine(Path.GetTempPath(), "ProjectRoot");
                            }

                            if (!Directory.Exists(ProjectAccess.rootPath))
                            {
                                // The root folder is created on first read, so later directory
                                // scans can rely on it existing.
                                Directory.CreateDirectory(ProjectAccess.rootPath);
                            }
                     }

                     return ProjectAccess.rootPath;
                 }
                 set
                 {
                     // The root can only be set before it has been read or set; the first read
                     // fills the field, so a later set throws.
                     if (!string.IsNullOrEmpty(ProjectAccess.rootPath))
                     {
                         throw new InvalidOperationException(ErrorMessagesResource.ErrorRootPathInitializedOnce);
                     }
                     if (string.IsNullOrEmpty(value))
                     {
                         throw new ArgumentNullException("value");
                     }
                     ProjectAccess.rootPath = value;
                 }
             }

             #endregion

             #region Methods

             /// <summary>
             /// Provides the information for the current project
             /// </summary>
             /// <returns>The <see cref="ProjectInfo"/> for the actual project or null</returns>
             public override ProjectInfo GetActiveProjectInfo()
             {
                 // An empty active path means the registry holds no current project; the registry
                 // is then read a second time below to build the info.
                 if (string.IsNullOrEmpty(ActiveProjectPath))
                 {
                     return null;
                 }

                 using (var wvKey = new WorkVisualRegistryKeyHelper())
                 {
                     ProjectInfo projInfo = wvKey.GetCurrentProjectInfo();
                     
                     if (projInfo == null)
                     {
                         return null;
                     }

                     //Ensure the path is correct, its not stored in the registry
                     projInfo.Path = GetProjectPath(projInfo.Name);
                     projInfo.ChangedDate = File.GetLastWriteTime(projInfo.Path);
                     return projInfo;
                 }
             }

             /// <summary>
             /// Gets information about all contained projects, excluding the currently loaded one.
             /// </summary>
             /// <returns>An array of all <see cref="ProjectInfo"/>s</returns>
             /// <exception cref="ServiceNotFoundException">Is thrown if no instance of the <see cref="IObjectStore"/> has been provided via SetServiceProvider or SetService method</exception>
             public override IEnumerable<ProjectInfo> GetProjects()
             {
                 if (ObjectStore == null)
                 {
                     throw new ServiceNotFoundException("IObjectStore");
                 }

                 // The active path is read once, so the registry is not read again for every
                 // folder.
                 string activeProjPath = ActiveProjectPath;
                 var root = new DirectoryInfo(RootPath);
                 var list = new List<ProjectInfo>();

                 if (!root.Exists)
                 {
                     return list;
                 }

                 DirectoryInfo[] projectDirs = root.GetDirectories("*", SearchOption.TopDirectoryOnly);
                 if (!projectDirs.Any())
                 {
                     return list;
                 }

                 // Each top-level folder Dir is assumed to hold Dir\Dir.wvs; the active project is
                 // skipped ignoring case, and folders without a readable project, such as
                 // @BaseProject whose file is BaseProject.wvs, drop out as null.
                 list.AddRange(projectDirs.Select(projectDir => Path.Combine(projectDir.FullName, projectDir.Name + ProjectExtension)).Where(projectFile => string.Compare(projectFile, activeProjPath, StringComparison.OrdinalIgnoreCase) != 0).Select(GetProjectInfo).Where(pi => (pi != null)));
                 return list;
             }

             /// <summary>
             /// Check if a package is valid
             /// </summary>
             /// <param name="packageInfo">The manifest the package must satisfy to be valid</param>
             /// <param name="package">The package representation to check</param>
             /// <returns>True if the package is valid, matches the manifest and targets this device, otherwise false</returns>
             /// <exception cref="ArgumentNullException">Thrown if the input manifest or package is null</exception>
             public override bool IsPackageValid(PackageInfo packageInfo, PackageFile package)
             {
                 if (base.IsPackageValid(packageInfo, package))
                 {
                     var emptyGuid = Guid.Empty;
                     // After the shared check, the package must also target this device: its
                     // DeviceId must equal the string form of Guid.Empty, which accepts any
                     // device, or this device's id from the registry helper.
                     return emptyGuid.ToString() == packageInfo.DeviceId || WorkVisualRegistryKeyHelper.Id == packageInfo.DeviceId;
                 }
                 else
                 {
                     return false;
                 }
             }

             /// <summary>
             /// Merges all files found on device into the current project
             /// </summary>
             /// <param name="atomsServices">Provides services for Object Store and file system</param>
             /// <param name="progressEvent">Called when the progress changes</param>
             public override void MergeCurrentFilesToProject(IAtomsServices atomsServices, ProgressChangedEventHandler progressEvent)
             {
                 if (atomsServices == null)
                 {
                     throw new ArgumentNullException("atomsServices");
                 }
                 else if (!atomsServices.ObjectStore.Solution.IsOpen)
                 {
                     throw new ArgumentException("No Solution is opened!");
                 }

                 IDeviceController localDevice = atomsServices.LocalDeviceController;
                 if (localDevice == null)
                 {
                     // The error text names the solution as name, Vversion, for example Cell,
                     // V1.2.0.0.
                     string name = atomsServices.ObjectStore.Solution.Name;
                     System.Version version = SolutionMetadataManager.GetSolutionVersion(atomsServices.ObjectStore.Solution);
                     throw ErrorHelper.CreateException(ExceptionSource.Deployment, ErrorCode.UndefinedLocalDeviceController, null, new[] { string.Format("{0}, V{1}", name, version) });
                 }

                 // The merge runs against the local device's external files, with the shared
                 // static service provider and the progress callback passed through.
                 var handler = new ChangedExternalFilesHandler(localDevice.ExternalFiles, innerServiceProvider, ApplicationEnvironment.Current, progressEvent);
                 handler.DoMerge();
             }

             /// <inheritdoc />
             public override bool NeedProjectRootUpdate()
             {
                 var oldPackageDir = new DirectoryInfo(oldPackageRootPath);

                 // An update is needed only when the old folder exists and holds at least one
                 // subfolder; an empty old folder does not count.
                 return oldPackageDir.Exists && oldPackageDir.GetDirectories().Length != 0;
             }

             /// <summary>
             /// Sets the LocalDeviceId for a given project.
             /// </summary>
             /// <param name="projectPath">The project path.</param>
             public override void SetLocalDeviceId(string projectPath)
             {
                 if (String.IsNullOrEmpty(projectPath))
                 {
                     throw new ArgumentException("Must not be Null or Empty!", "projectPath");
                 }
                 if (ObjectStore == null)
                 {
                     throw new ServiceNotFoundException("ObjectStore not available!", "IObjectStore");
                 }
                 if (!File.Exists(projectPath))
                 {
                     throw new FileNotFoundException("Project not found!", projectPath);
                 }

                 // Metadata is read from the file directly; the DeviceId field is then set to this
                 // device's id from the registry helper.
                 ISolutionInfo solutionInfo = ObjectStore.Solution.GetMetadata(projectPath);
                 if (solutionInfo == null)
                 {
                     throw new InvalidOperationException("No metadata available for project " + projectPath);
                 }

                 SolutionMetadataManager.SetExtendedInfoField(solutionInfo, SolutionMetadataManager.PredefinedFields.DeviceId, WorkVisualRegistryKeyHelper.Id, true);
             }

             /// <inheritdoc />
             public override void UpdateProjectRoot()
             {
                 // Moves projects from the old package layout into the current root. The old tree
                 // is backed up, each version folder and project folder is walked, each project is
                 // copied and its registry state, device id, pin flag and special copies are
                 // carried over, and the old tree is deleted only after all of that succeeded.
                 if (ObjectStore == null)
                 {
                     throw new ServiceNotFoundException("ObjectStore not available!", "IObjectStore");
                 }

                 var oldPackageDir = new DirectoryInfo(oldPackageRootPath);
                 if (!oldPackageDir.Exists)
                 {
                     return;
                 }

                 // Rotates earlier backups so the fresh copy can go to the unnumbered backup
                 // folder.
                 var backupDir = GetUpdateBackupDir();

                 //Copy old project root to C:\KRC_OLDPACKAGEROOT
                 FileSystem.CopyTo(oldPackageDir, backupDir.FullName);

                 try
                 {
                     // Layout walked: old root, then version folders, then project folders; only
                     // project folders with exactly one .wvs file are migrated, and the others are
                     // skipped.
                     foreach (DirectoryInfo versionDir in oldPackageDir.GetDirectories())
                     {
                         DirectoryInfo[] dirs = versionDir.GetDirectories();
                         foreach (DirectoryInfo projectDir in dirs)
                         {
                             FileInfo[] wvsFiles = projectDir.GetFiles("*" + ProjectExtension);
                             if (wvsFiles.Length == 1)
                             {
                                 FileInfo sourceProject = wvsFiles[0];
                                 // The info is read from the old file; its version is used for
                                 // naming the target and for deciding whether to repoint the
                                 // active project or to create the special projects.
                                 ProjectInfo sourceProjectInfo = GetProjectInfo(sourceProject.FullName);
                                 FileInfo targetProject = CreateTargetUpdateProject(dirs, sourceProject, sourceProjectInfo);

                                 // These steps run in order on the freshly copied target: the
                                 // registry is repointed first, then the device id and the pin
                                 // flag are written into the copied metadata, and last the initial
                                 // and base projects are created from it.
                                 UpdateActiveProject(sourceProjectInfo, targetProject);
                                 UpdateLocalDeviceController(sourceProject, targetProject);
                                 UpdatePinnedState(projectDir, targetProject);
                                 CreateSpecialProjects(sourceProjectInfo, targetProject);
                             }
                         }
                     }

                     // Delete old package root path
                    oldPackageDir.Delete(true);
                 }
                 catch (Exception)
                 {
                     // delete backup
                     try
                     {
                         // The old tree is still in place, since it is deleted only at the end of
                         // the try block, so the backup copy is removed and the exception is
                         // rethrown.
                         backupDir.Delete(true);
                     }
                     catch (Exception deleteException)
                     {
                         DebugLogger.WriteWarning(logCategory, "Failed deleting backupDir: " + backupDir.FullName + " Error: " + deleteException.Message);
                     }
                     throw;
                 }
             }

             /// <summary>
             /// Create the backup dir.
             /// </summary>
             /// <returns>The Backup directory</returns>
             private static DirectoryInfo GetUpdateBackupDir()
             {
                 // Rotates the numbered backups and gives back the unnumbered folder as the target
                 // for the new copy. If folders 1 to 5 exist, 5 is deleted, 4 to 1 each move up
                 // one number, and the unnumbered folder becomes 1, so at most five older copies
                 // are kept.
                 var backupDir = new DirectoryInfo(@"C:\KRC_OLDPACKAGEROOT");
                 if (backupDir.Exists)
                 {
                     // The loop runs from high to low so that each move goes into a number that
                     // has already been cleared.
                     for (int index = UpdateBackupDirs; index >= 0; index--)
                     {
                         string dirname = @"C:\KRC_OLDPACKAGEROOT" + index.ToString(CultureInfo.InvariantCulture);

                         if (index == UpdateBackupDirs && Directory.Exists(dirname)) // move back the directories, except the first
                         {
                             Directory.Delete(dirname, true);
                         }
                         else if (index == 0)
                         {
                             Directory.Move(backupDir.FullName, @"C:\KRC_OLDPACKAGEROOT1");
                         }
                         else if (Directory.Exists(dirname))
                         {
                             Directory.Move(dirname, @"C:\KRC_OLDPACKAGEROOT" + (index + 1).ToString(CultureInfo.InvariantCulture));
                         }
                     }
                 }
                 // The returned object still names the unnumbered path, which is now free again
                 // after the move to number 1.
                 return backupDir;
             }

             /// <summary>
             /// Creates the special projects.
             /// </summary>
             /// <param name="sourceProjectInfo">The source project information.</param>
             /// <param name="targetProject">The target project.</param>
             private void CreateSpecialProjects(ProjectInfo sourceProjectInfo, FileInfo targetProject)
             {
                 // If the initial project has its version set to 1.0.0 we sure that it is a deployment not an activation so we deploy it to be able to reconstruct the initial project
                 if (File.Exists(InitialProjectPath))
                 {
                     return;
                 }

                 if (sourceProjectInfo.Name != initialProjectName || sourceProjectInfo.Version.ToString(3) != "1.0.0")
                 {
                     return;
                 }

                 CreateFileDirectory(InitialProjectPath);
                 // The migrated target, not the old source file, becomes the initial project, so
                 // it already carries the updated device id and pin state.
                 targetProject.CopyTo(InitialProjectPath);
                 
                 if (!File.Exists(BaseProjectPath))
                 {
                     CreateFileDirectory(BaseProjectPath);
                     // The base project is created from the same file only if it is missing, so an
                     // existing base project is never replaced.
                     targetProject.CopyTo(BaseProjectPath);
                 }
             }

             /// <summary>
             /// Creates the project if missing in the ProjectRoot directory.
             /// </summary>
             /// <param name="versionDirs">The version directory.</param>
             /// <param name="sourceProject">The source project.</param>
             /// <param name="sourceProjectInfo">The source project information.</param>
             private FileInfo CreateTargetUpdateProject(DirectoryInfo[] versionDirs, FileInfo sourceProject, ProjectInfo sourceProjectInfo)
             {
                 var dirName = Path.GetFileNameWithoutExtension(sourceProject.Name);
                 string baseName = dirName;
                 DirectoryInfo targetDir;

                 // The version is made safe for folder names by turning dots into underscores, so
                 // a version shown as 1.2.0 becomes 1_2_0.
                 string version = sourceProjectInfo.Version.ToString().Replace('.', '_');

                 // When the same version folder holds more than one project folder, every target
                 // gets a numbered suffix: Cell becomes Cell_1_V1_2_0, or Cell_2_V1_2_0 if that
                 // folder exists already.
                 if (versionDirs.Length > 1)
                 {
                     int i = 0;
                     do
                     {
                         dirName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_V{2}", baseName, ++i, version);
                         targetDir = new DirectoryInfo(Path.Combine(RootPath, dirName));
                     }
                     while (targetDir.Exists);
                 }
                 else
                 {
                     // With a single project, the plain name is tried first, and the numbered
                     // suffixes starting at 1 are used only when a folder with that name exists
                     // already.
                     targetDir = new DirectoryInfo(Path.Combine(RootPath, dirName));
                     
                     if (targetDir.Exists)
                     {
                         int i = 1;
                         while (targetDir.Exists)
                         {
                             dirName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_V{2}", baseName, i, version);
                             targetDir = new DirectoryInfo(Path.Combine(RootPath, dirName));
                             i++;
                         }
                     }
                 }
                 
                 targetDir.Create();
                 // The file inside is named after the folder, for example
                 // Root\Cell_1_V1_2_0\Cell_1_V1_2_0.wvs, so GetProjects and GetProjectPath can
                 // find it.
                 string targetProjectPath = Path.Combine(targetDir.FullName, targetDir.Name + ProjectExtension);
                 return sourceProject.CopyTo(targetProjectPath);
             }

            /// <summary>
            /// Updates the active project.
            /// </summary>
            /// <param name="sourceProjectInfo">The source project information.</param>
            /// <param name="targetProject">The target project.</param>
            private void UpdateActiveProject(ProjectInfo sourceProjectInfo, FileInfo targetProject)
             {
                 //Should we change the actual project?
                 ProjectInfo oldActiveProjInfo;
                 using (var wvKey = new WorkVisualRegistryKeyHelper())
                 {
                     oldActiveProjInfo = wvKey.GetCurrentProjectInfo();
                 }

                if (oldActiveProjInfo != null && oldActiveProjInfo.ProjectId.Equals(sourceProjectInfo.ProjectId) && oldActiveProjInfo.Version.Major > 0 && oldActiveProjInfo.Version.ToString(3) == sourceProjectInfo.Version.ToString(3))
                 {
                     // The info is built from the new file, and its name is stored, so
                     // GetActiveProjectInfo later resolves to the renamed target folder.
                     ProjectInfo targetProjectInfo = GetProjectInfo(targetProject.FullName);
                     using (var wvKey = new WorkVisualRegistryKeyHelper())
                     {
                         wvKey.SetCurrentProjectInfo(targetProjectInfo);
                     }
                 }
             }

             /// <summary>
             /// Updates the local device controller.
             /// </summary>
             /// <param name="sourceProject">The source project.</param>
             /// <param name="targetProject">The target project.</param>
             private void UpdateLocalDeviceController(FileInfo sourceProject, FileInfo targetProject)
             {
                 // Exactly one .pkg file next to the old project gives the device id, taken from
                 // its file name (abc.pkg gives abc); zero or several files leave the metadata
                 // unchanged.
                 FileInfo[] pkgFiles = sourceProject.Directory.GetFiles("*.pkg");
                 
                 ISolutionInfo solutionInfo = ObjectStore.Solution.GetMetadata(targetProject.FullName);
                 
                 if (solutionInfo != null && pkgFiles.Length == 1)
                 {
                     string id = Path.GetFileNameWithoutExtension(pkgFiles[0].Name);
                     SolutionMetadataManager.SetExtendedInfoField(solutionInfo, SolutionMetadataManager.PredefinedFields.DeviceId, id, true);
                 }
             }

            /// <summary>
            /// Updates the pinned state.
            /// </summary>
            /// <param name="projectDir">The project dir.</param>
            /// <param name="targetProject">The target project.</param>
            private void UpdatePinnedState(DirectoryInfo projectDir, FileInfo targetProject)
             {
                 FileInfo[] pinFiles = projectDir.GetFiles("*.pkg.sts");
                 if (pinFiles.Length > 0)
                 {
                     // The pin file is read as XML, and only a root element named IsPinned is
                     // looked at; malformed XML throws, which makes the whole migration roll back
                     // its backup.
                     XElement e = XDocument.Load(pinFiles[0].FullName).Element("IsPinned");
                     bool isPinned;

                     // Only a parsable true pins the target; false, an unparsable value or a
                     // missing element leaves it unpinned, and nothing is ever unpinned here.
                     if (e != null && bool.TryParse(e.Value, out isPinned) && isPinned)
                     {
                         SetProjectIsPinned(targetProject.FullName, true);
                     }
                 }
             }
             #endregion
         }

         /// <summary>
         /// Variant used in development installations and the WorkVisual application: it has no
         /// active, base, initial or pending project paths, its root defaults to a temp folder, and
         /// controller-only operations throw NotSupportedException.
         /// </summary>
         private class WorkVisualProjectAccess : ProjectAccess
         {
             #region Properties

             /// <summary>
             /// Gets the path of the active project, having serialized an empty string if none is currently active
             /// </summary>
             public override string ActiveProjectPath
             {
                 get
                 {
                     // Always empty, so no path equals it in GetProjectInfo or CreatetProjectInfo,
                     // and the registry is never consulted.
                     return string.Empty;
                 }
             }

             /// <summary>
             /// Gets the directory where the project with the base settings is saved. This directory is used by the Atoms migration tool to create new application projects
             /// </summary>
             public override string BaseProjectPath
             {
                 get
                 {
                     return string.Empty;
                 }
             }

             /// <summary>
             /// Gets the directory where the project with the initial settings of the controller is saved.
             /// </summary>
             public override string InitialProjectPath
             {
                 get
                 {
                     return string.Empty;
                 }
             }

             /// <inheritdoc />
             public override string NotActivatedPackagePath
             {
                 get
                 {
                     // An empty path never exists as a file, so TryGetNotActivatedPackage always
                     // reports no pending package here.
                     return string.Empty;
                 }
             }

             /// <summary>
             /// Gets or sets the root path where all projects are contained
             /// </summary>
             public override string RootPath
             {
                 get
                 {
                     // Create the chosen directory
                     if (string.IsNullOrEmpty(ProjectAccess.rootPath))
                     {
                         // no configured path, use temp
                         if (string.IsNullOrEmpty(ProjectAccess.rootPath))
                         {
                             // The default root is PackageRoot in the user's temp directory,
                             // unlike the controller's ProjectRoot, and it is created on first
                             // read.
                             ProjectAccess.rootPath = Path.Combine(Path.GetTempPath(), "PackageRoot");
                         }

                         // make it sure the root path exists
                         if (!Directory.Exists(ProjectAccess.rootPath))
                         {
                             Directory.CreateDirectory(ProjectAccess.rootPath);
                         }
                     }

                     return ProjectAccess.rootPath;
                 }
                 set
                 {
                     // As in the controller variant, the root can be set only before the first
                     // read.
                     if (!string.IsNullOrEmpty(ProjectAccess.rootPath))
                     {
                         throw new InvalidOperationException(ErrorMessagesResource.ErrorRootPathInitializedOnce);
                     }
                     if (string.IsNullOrEmpty(value))
                     {
                         throw new ArgumentNullException("value");
                     }
                     ProjectAccess.rootPath = value;
                 }
             }

             #endregion

             #region Methods

             /// <summary>
             /// Provides the information for the current project
             /// </summary>
             /// <returns>Null because the WorkVisual application can't have an active project</returns>
             public override ProjectInfo GetActiveProjectInfo()
             {
                 // Because this returns null, IsActiveProject and the registry-based lookups never
                 // find an active project in this variant.
                 return null;
             }

             /// <summary>
             /// Gets information about all contained projects, including the currently loaded one.
             /// </summary>
             /// <returns>An empty collection because the WorkVisual application can't have a root directory with projects</returns>
             public override IEnumerable<ProjectInfo> GetProjects()
             {
                 // No folders are scanned, even if projects exist under RootPath.
                 return new ProjectInfo[0];
             }

             /// <summary>
             /// Checks whether a specified project is the active one
             /// </summary>
             /// <param name="projectInfo">The project information to check</param>
             /// <returns>
             /// False always as the WorkVisual App doesn't have an active project!
             /// </returns>
             public override bool IsActiveProject(ProjectInfo projectInfo)
             {
                 return false;
             }

             /// <summary>
             /// Merges all files found on device into the current project
             /// </summary>
             /// <param name="atomsServices">Provides services for Object Store and file system</param>
             /// <param name="progressEvent">Called when the progress changes</param>
             public override void MergeCurrentFilesToProject(IAtomsServices atomsServices, ProgressChangedEventHandler progressEvent)
             {
                 // Merging needs a local device controller, which exists only in the controller
                 // variant.
                 throw new NotSupportedException("Only supported on controller!");
             }

             /// <inheritdoc />
             public override bool NeedProjectRootUpdate()
             {
                 // There is never an old layout to migrate here, so callers should not reach
                 // UpdateProjectRoot, which throws.
                 return false;
             }

             /// <summary>
             /// Sets the LocalDeviceId for a given project.
             /// </summary>
             /// <param name="projectPath">The project path.</param>
             public override void SetLocalDeviceId(string projectPath)
             {
                 throw new NotSupportedException("Only supported on controller!");
             }

             /// <inheritdoc />
             public override void UpdateProjectRoot()
             {
                 throw new NotSupportedException("Only supported on controller!");
             }

             #endregion
         }

         #endregion
     }
 }
