using System.IO;
using System;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.DeploymentPackage;
using BelneVel.OnlineServicesFacade;
using BelneVel.OnlineServicesFacade.Contracts;
using BelneVel.OnlineServicesFacade.Implementation;

namespace Landalia.WorkVisual.Scripting.KrcOnline.ScriptingObjects
{
    /// <summary>
    /// Scripting controller for the managing and accessing online controllers.
    /// </summary>
    /// <seealso cref="ScriptingObject" />
	public class ScriptingOnlineController : ScriptingObject, IScriptingOnlineController
	{
        /// <summary>
        /// Downloads with this extension are converted to the .wvs format before their path is
        /// returned to the script. Comparison is case-insensitive, so ".ASZ" also matches.
        /// </summary>
        private const string AszProjectFileExtension = ".asz";
        private readonly ICredentialProvider credentialProvider;
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ScriptingOnlineController>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingOnlineController" /> class.
        /// </summary>
        /// <param name="container">The scripting container.</param>
        /// <param name="deviceInfo">Detailed described information of the device.</param>
        public ScriptingOnlineController([NotNull] IContainer container, [NotNull] FullDeviceInfo deviceInfo, [NotNull] ICredentialProvider credentialProvider)
            : base(container, deviceInfo)
		{
		    if (deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));
		    
            // credentialProvider is required because every facade created by this object
            // authenticates through it.
            this.credentialProvider = credentialProvider ?? throw new ArgumentNullException(nameof(credentialProvider));
        }

        /// <summary>
        /// Downloads the given project.
        /// </summary>
        /// <param name="projectName">Name of the project on the given device.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <returns>The path to the target file</returns>
		public string DownloadProject(string projectName, string destinationFolder)
		{
		    return this.DownloadProject(projectName, destinationFolder, false);
		}

        /// <summary>
        /// Downloads the given project.
        /// </summary>
        /// <param name="projectName">Name of the project on the given device.</param>
        /// <param name="overrideExisting">If set to <c>true</c> an already existend project with the same name in the destination folder is overriden.</param>
        /// <returns>The path to the target file</returns>
        /// <exception cref="ScriptException">Target file '" + targetFile + "' already exists.</exception>
        public string DownloadProject(string projectName, bool overrideExisting)
        {
            // A null folder is later replaced by the runner environment's downloaded-projects
            // directory.
            return this.DownloadProject(projectName, null, overrideExisting);
        }

        /// <summary>
        /// Downloads the given project.
        /// </summary>
        /// <param name="projectName">Name of the project on the given device.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="overrideExisting">If set to <c>true</c> an already existend project with the same name in the destination folder is overriden.</param>
        /// <returns>The path to the target file</returns>
        /// <exception cref="ScriptException">Target file '" + targetFile + "' already exists.</exception>
        public string DownloadProject([NotNull] string projectName, 
                                      string destinationFolder,
                                      bool overrideExisting)
        {
            // Only null is rejected. An empty or unknown name fails in GetProjectByName with
            // "cannot be found".
            if (projectName == null)
                throw new ArgumentNullException(nameof(projectName));

            // Service faults from listing or downloading are wrapped, so scripts only have to
            // handle script exceptions.
            try
            {
                using (var deviceFacade = new DeviceInfoFacade(this.DeviceInfo, this.credentialProvider))
                {
                    var projects = deviceFacade.GetProjects();
                    var foundProject = this.GetProjectByName(projects, projectName);
                    return this.DownloadProject(foundProject, destinationFolder, overrideExisting);
                }
            }
            catch (OnlineServiceFaultException onlineException)
            {
                throw new OnlineScriptingException(onlineException);
            }
        }

        /// <summary>
        /// Downloads the given project.
        /// </summary>
        /// <param name="projectName">Name of the project on the given device.</param>
        /// <returns>The path to the target file</returns>
        public string DownloadProject(string projectName)
        {
            return this.DownloadProject(projectName, null, false);
        }

        /// <summary>
        /// Downloads the special project of type <see cref="SpecialProjectType"/>.
        /// </summary>
        /// <param name="specialProjectType">Type of the special project.</param>
        /// <returns>The path to the target file</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">specialProjectType - null</exception>
        public string DownloadProject(SpecialProjectType specialProjectType)
        {
            return this.DownloadProject(specialProjectType, null, false);
        }

        /// <summary>
        /// Downloads the special project of type <see cref="SpecialProjectType"/>.
        /// </summary>
        /// <param name="specialProjectType">Type of the special project.</param>
        /// <param name="overrideExisting">If set to <c>true</c> an already existend project with the same name in the destination folder is overriden.</param>
        /// <returns>The path to the target file</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">specialProjectType - null</exception>
        public string DownloadProject(SpecialProjectType specialProjectType, bool overrideExisting)
        {
            return this.DownloadProject(specialProjectType, null, overrideExisting);
        }

        /// <summary>
        /// Downloads the special project of type <see cref="SpecialProjectType"/>.
        /// </summary>
        /// <param name="specialProjectType">Type of the special project.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <returns>The path to the target file</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">specialProjectType - null</exception>
        public string DownloadProject(SpecialProjectType specialProjectType, string destinationFolder)
        {
            return this.DownloadProject(specialProjectType, destinationFolder, false);
        }

        /// <summary>
        /// Downloads the special project of type <see cref="SpecialProjectType"/>.
        /// </summary>
        /// <param name="specialProjectType">Type of the special project.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="overrideExisting">If set to <c>true</c> an already existend project with the same name in the destination folder is overriden.</param>
        /// <returns>The path to the target file</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">specialProjectType - null</exception>
        public string DownloadProject(SpecialProjectType specialProjectType, string destinationFolder, bool overrideExisting)
        {
            try
            {
                using (var deviceFacade = new DeviceInfoFacade(this.DeviceInfo, this.credentialProvider))
                {
                    var deviceProjects = deviceFacade.GetProjects();
                    // Throws ArgumentOutOfRangeException for an enum value without a case. That
                    // exception is not wrapped by the catch below.
                    var project = this.GetSpecialProject(deviceProjects, specialProjectType);
                    return this.DownloadProject(project, destinationFolder, overrideExisting);
                }
            }
            catch (OnlineServiceFaultException onlineException)
            {
                throw new OnlineScriptingException(onlineException);
            }
        }

        /// <summary>
        /// Gets the projects of this device.
        /// </summary>
        /// <returns>
        /// An object holding information about all projects of this device.
        /// </returns>
        public IScriptingDeviceProjects GetProjects()
        {
            try
            {
                using (var deviceFacade = new DeviceInfoFacade(this.DeviceInfo, this.credentialProvider))
                    return new ScriptingDeviceProjects(deviceFacade.GetProjects());
            }
            catch (OnlineServiceFaultException onlineException)
            {
                throw new OnlineScriptingException(onlineException);
            }
        }

        /// <summary>
        /// Gets the detailed described information of the device.
        /// </summary>
        /// <value>
        /// The detailed described information of the device.
        /// </value>
        public FullDeviceInfo DeviceInfo => (FullDeviceInfo) OriginalObject;

        /// <summary>
        /// Download order matters: resolve the folder, check that the name stays inside it, check
        /// for an existing .wvs, download to a path without extension, rename with the archive's
        /// real extension, then convert .asz to .wvs.
        /// </summary>
        private string DownloadProject(ProjectInfo projectToDownload, string destinationFolder, bool overrideExisting)
        {
            destinationFolder = this.EnsureDownloadFolder(destinationFolder);

            var deviceInfo = this.DeviceInfo;
            Logger.Debug("Starting download project {1} from controller {0}", deviceInfo.Name, projectToDownload.Name);
            
            try
            {
                using (DeploymentFacade deploymentFacade = new DeploymentFacade(deviceInfo, this.credentialProvider))
                {
                    //This handler logs the download progress.
                    deploymentFacade.ProgressChanged += (sender, e) =>
                        Logger.Trace(string.Format("Downloading project: {0}, {1}%", e.UserState, e.ProgressPercentage));
                    // Project names come from the controller, so names containing path separators
                    // or ".." could resolve outside the destination folder.
                    var targetWithoutExtension = Path.Combine(destinationFolder, projectToDownload.Name);

                    // Rejects names that resolve outside the folder. For example, folder "C:\dl"
                    // and name "..\x" give "C:\x", which does not start with "C:\dl\".
                    if (!IsInsideFolder(destinationFolder, targetWithoutExtension))
                        throw new ScriptException("Project name '" + projectToDownload.Name + "' is not a valid file name.");
                    
                    // The existence check always targets .wvs, the final format after conversion.
                    // Any existing .asz or other-extension file is not checked here.
                    if (!overrideExisting && File.Exists(targetWithoutExtension + ".wvs"))
                        throw new ScriptException("Target file " + targetWithoutExtension + ".wvs already exists.");

                    var archiveFileName = deploymentFacade.DownloadProject(targetWithoutExtension, projectToDownload);
                    // For example, target "C:\dl\Proj" with archive "tmp.asz" gives
                    // "C:\dl\Proj.asz".
                    var targetFile = Path.ChangeExtension(targetWithoutExtension, Path.GetExtension(archiveFileName));

                    // When project download succeeds we try to move based on the target name but has to be done with the new extension
                    // otherwise filecopy gets failed if a file is already there
                    File.Delete(targetFile);
                    // Relies on the facade having written the archive to the extensionless target
                    // path.
                    File.Move(targetWithoutExtension, targetFile);

                    // After conversion the returned path is the .wvs file. The .asz stays on disk
                    // unless ConvertAszToWvs removes it.
                    var convertedArchive = String.Equals(Path.GetExtension(targetFile),
                                                         AszProjectFileExtension,
                                                         StringComparison.InvariantCultureIgnoreCase)
                                               ? ProjectAccess.Instance.ConvertAszToWvs(targetFile)
                                               : targetFile;

                    Logger.Debug("Project '{0}' controller '{1}' was saved to '{2}'", projectToDownload.Name, deviceInfo.Name, convertedArchive);
                    return convertedArchive;
                }
            }
            catch (OnlineServiceFaultException onlineException)
            {
                throw new OnlineScriptingException(onlineException);
            }
        }

        /// <summary>
        /// Appending a trailing separator stops sibling prefixes from passing. Without it, folder
        /// "C:\dl" would accept "C:\dl2\x". The comparison ignores case, matching Windows paths.
        /// </summary>
        private static bool IsInsideFolder(string folderPath, string filePath)
        {
            // An empty folder is treated as the current working directory, in line with how
            // Path.Combine resolves the relative target.
            var baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folderPath) ? "." : folderPath);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) &&
                !baseFolder.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                baseFolder += Path.DirectorySeparatorChar;

            var fullFilePath = Path.GetFullPath(filePath);
            return fullFilePath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Falls back to the runner environment's downloaded-projects directory only when no
        /// folder, or an empty one, is given.
        /// </summary>
        private string EnsureDownloadFolder(string folderPath)
        {
            if (!String.IsNullOrEmpty(folderPath))
                return folderPath;
            
            IScriptRunnerEnvironment runnerEnvironment = this.Container.Resolve<IScriptRunnerEnvironment>();
            return runnerEnvironment.DownloadedProjectsDirectory;
        }

        /// <summary>
        /// Lookup is ordinal and case-sensitive. It checks active, then base, then initial, then
        /// the other projects, so a name shared with a special project returns the special one
        /// first.
        /// </summary>
        private ProjectInfo GetProjectByName(DeviceProjects deviceProject, string projectName)
        {
            // Assumes ActiveProject, BaseProject and InitialProject and their names are non-null.
            // A missing special project would throw NullReferenceException here.
            if (deviceProject.ActiveProject.Name.Equals(projectName))
                return deviceProject.ActiveProject;
			
            if (deviceProject.BaseProject.Name.Equals(projectName))
                return deviceProject.BaseProject;
			
            if (deviceProject.InitialProject.Name.Equals(projectName))
                return deviceProject.InitialProject;

            foreach (var projectInfo in deviceProject.Projects)
            {
                if (projectInfo.Name.Equals(projectName))
                    return projectInfo;
            }

            throw new ScriptException("Project '" + projectName + "' cannot be found");
        }

        private ProjectInfo GetSpecialProject(DeviceProjects deviceProjects, SpecialProjectType projectType)
        {
            switch (projectType)
            {
                case SpecialProjectType.ActiveProject:
                    return deviceProjects.ActiveProject;

                case SpecialProjectType.BaseProject:
                    return deviceProjects.BaseProject;

                case SpecialProjectType.InitialProject:
                    return deviceProjects.InitialProject;

                // The not-activated package is reached only through this special type, never
                // through a name lookup.
                case SpecialProjectType.NotActivatedPackage:
                    return deviceProjects.Package;

                default:
                    throw new ArgumentOutOfRangeException(nameof(projectType), projectType, null);
            }
        }
	}
}
