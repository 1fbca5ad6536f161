/*
 * Exposes a VisualConfig (VC) editor, reached through the `MP.IVisualConfig` mediator service, as
 * an `ITool` for the host component framework. On `StartupCompleting` it resolves the message
 * logs, the "General" log tab and the mediator, hooks the mediator's modification event, and reads
 * the tool version from an assembly. A project is given either as a file path string or as an
 * `IArchiveFolder`. `GetProjectPath` and `GetProjectName` turn it into a directory and a `.prj`
 * file name; an archive is worked on in a fresh temporary folder, and its files are copied back
 * into the archive on save. `NewProject`, `OpenProject` and `SaveProject` set `currentProject`,
 * `currentProjectPath` and `currentProjectName` together, and `CloseProject` clears them.
 * Compiling is not supported.
 */
using System;
using Syritia.Tool;
using System.Globalization;
using Syritia.Archive;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Components;
using MP = BelneVel.VisualConfig.Mediator;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// Provides operations to work with VC projects and an implementation of ITool.
    /// </summary>
    public class ToolMediatorVC : SyritiaComponent, ITool
    {
        /// <summary>
        /// Null until the startup handler runs, so `Start`, `Close`, `Visible` and every project
        /// method throw `NullReferenceException` if called before `StartupCompleting`.
        /// </summary>
        private MP.IVisualConfig vcMediator;
        /// <summary>
        /// Holds null, a path string or an `IArchiveFolder`; it always changes together with
        /// `currentProjectPath` and `currentProjectName`.
        /// </summary>
        private object currentProject;
        /// <summary>
        /// Set in the startup handler and returned by `MessageLogs`; `OpenProject` uses it to show
        /// the "General" tab after a load error.
        /// </summary>
        private IMessageLogs2 messageLogs2;
        private IMessageLog2 generalMessageLog;

        #region ISyritiaManagableComponent members

        /// <summary>
        /// Initializes this component.
        /// </summary>
        public override void Initialize()
        {
            // Services are looked up only when the framework raises `StartupCompleting`, so all
            // service fields stay null between `Initialize` and that event.
            base.ComponentFramework.StartupCompleting += new EventHandler(ComponentFramework_StartupCompleting);
        }

        /// <summary>
        /// Each missing service aborts startup with `ServiceNotFoundException`, checked in order:
        /// message logs, the "General" tab, then the mediator.
        /// </summary>
        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
            messageLogs2 = (GetService(typeof(IMessageLogs2)) as IMessageLogs2);
            if (messageLogs2 == null)
            {
                throw new ServiceNotFoundException("Service for OutputWindow not found!");
            }

            generalMessageLog = messageLogs2.GetMessageLog("General");
            if (generalMessageLog == null)
            {
                throw new ServiceNotFoundException("Service for OutputWindowTab General not found!");
            }

            vcMediator = GetService(typeof(MP.IVisualConfig)) as MP.IVisualConfig;
            if (vcMediator == null)
            {
                throw new ServiceNotFoundException("IVisualConfig");
            }

            // Subscribed before the version lookup, so the handler stays attached even if that
            // lookup throws.
            vcMediator.ModificationChanged += new EventHandler(vcMediator_ModificationChanged);
            FileVersionInfo fvInfo;
            // Any exception from the lookup is replaced by a `ToolGeneralException`, and
            // `toolVersion` then keeps its empty default.
            try
            {
                fvInfo = ToolUtilities.GetFileVersionInfoFromAssembly("BelneVel.VisualConfig.MediatorImpl.dll");
            }
            catch
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture, "The version of the VisualConfig could not be retrieved!"));
            }
            toolVersion = fvInfo.ProductVersion;
        }

        private void vcMediator_ModificationChanged(object sender, EventArgs e)
        {
            // Goes through the property setter, so `ProjectChanged` fires only when the mediator's
            // flag differs from the cached one.
            IsProjectModified = vcMediator.Modified;
        }

        #endregion ISyritiaManagableComponent members

        #region ITool Members

        /// <summary>
        /// Not supported for VC.
        /// </summary>
        public bool CanCompile
        {
            // False tells callers not to call `CompileAsync`, which always throws
            // `NotSupportedException`.
            get { return false; }
        }

        /// <summary>
        /// Not supported for VC.
        /// </summary>
        public void CompileAsync()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for VC.
        /// </summary>
        public bool IsCompiling
        {
            get { return false; }
        }

        /// <summary>
        /// Not supported for VC.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> CompileCompleted;

        /// <summary>
        /// Not supported for VC.
        /// Returns always an empty array.
        /// </summary>
        public string[] GetCompiledFiles(object project)
        {
            // A new zero-length array is built on every call, whatever `project` is.
            return new string[] { };
        }

        /// <summary>
        /// Backing field for `IsProjectModified`; it is read and written only through that
        /// property.
        /// </summary>
        private bool modified = false;

        /// <summary>
        /// Gets or sets if the loaded VC project has been modified.
        /// </summary>
        public bool IsProjectModified
        {
            get { return modified; }
            set
            {
                // Only a real transition raises `ProjectChanged`. For example, setting false twice
                // in a row raises nothing the second time.
                if (modified != value)
                {
                    modified = value;
                    OnModificationChanged(  );
                }
            }
        }

        /// <summary>
        /// Returns if the visual config view is visible.
        /// </summary>
        public bool Visible
        {
            // Values assigned here are ignored; the view is shown or hidden only through `Start`
            // and `Close`.
            get { return vcMediator.Visible; }
            set { }
        }

        /// <summary>
        /// Raises the event ProjectChanged.
        /// </summary>
        protected virtual void OnModificationChanged()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler handler = ProjectChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts VC.
        /// </summary>
        public void Start()
        {
            // Only opens the mediator's view; no project is created or loaded here.
            vcMediator.OpenView();
         }

        /// <summary>
        /// Closes the visual config view.
        /// </summary>
        public void Close()
        {
            vcMediator.CloseView();
        }

        /// <summary>
        /// Directory and file name are kept apart and joined with `Path.Combine` whenever the
        /// mediator needs the full project path.
        /// </summary>
        string currentProjectPath = "";
        string currentProjectName = "";

        /// <summary>
        /// Creates a new VC project.
        /// If project is not null it will set CurrentProject.
        /// Then IsModified will be set false.
        /// Finally calls the NewProject from the VC mediator.
        /// </summary>
        /// <param name="project">If it is not null, so it will set CurrentProject.
        ///     Can be of type string, so it will be a file path
        ///     or Syritia.ComponentManager.ArchiveFolder,
        ///     so it will be the VC project in KRL archive file. It should be empty.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Is thrown if project type is unknown
        /// or project folder or archive is not empty.</exception>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void NewProject(object project)
        {
            string projectDirName    = string.Empty;
            string projectDataOrName = string.Empty;

            //If no project is given, we create one in a temporary directory.
            //If a project is given we assume that this project is empty.
            if (project != null && !(project is string) &&
                !(project is IArchiveFolder))
            {
                // Null is accepted here; any type other than string or `IArchiveFolder` is
                // rejected before any state changes.
                throw new ArgumentOutOfRangeException("project", "Project type unsupported!");
            }

            // With no project given, a new temporary "VC" folder and the fixed name `UNTITLED.prj`
            // are used.
            if (project == null)
            {
                //In this case we will use a temporary generated VC project
                projectDataOrName   = "UNTITLED.prj";
                projectDirName      = ToolUtilities.CreateTemporaryToolFolder("VC");
            }
            else
            {
                // With `checkData` and `isNew` both true, an archive that holds any file or folder
                // is rejected. A string must name an existing directory and a non-empty file name;
                // its directory contents are not checked. The name call repeats the archive check.
                projectDirName      = GetProjectPath(project, true, true);
                projectDataOrName   = GetProjectName(project, true, true);
            }

            // State is switched before the mediator call, so if `vcMediator.NewProject` throws,
            // the new project is still recorded as current.
            currentProject      = project;
            currentProjectPath  = projectDirName;
            currentProjectName  = projectDataOrName;

            IsProjectModified = false;
            vcMediator.NewProject();
        }

        /// <summary>
        /// Opens a VC project.
        /// Files will NOT being changed!
        /// </summary>
        /// <param name="project">project
        /// Can be of type string, so it will be a file path
        /// or Syritia.ComponentManager.ArchiveFolder, so it will be the VC project in KRL archive file.</param>
        /// <returns>Returns true if project could be opened,
        /// false if project could not be opened.</returns>
        public bool OpenProject(object project)
        {
            string projectPath  = "";
            string projectName  = "";
            bool retValue       = false;

            if (project is null)
            {
                throw new ArgumentNullException(nameof(project));
            }
            else if (!(project is string) && !(project is IArchiveFolder))
            {
                throw new ArgumentException("Argument type is unknown!", nameof(project));
            }
            else
            {
                // With `isNew` false, an archive must contain a file named after the folder, e.g.
                // folder "Cell" must hold "Cell.prj"; a string must name an existing directory.
                projectPath = GetProjectPath(project, true, false);
                projectName = GetProjectName(project, true, false);
                // The archive's contents are copied into the new temporary folder, so the mediator
                // opens an ordinary file on disk.
                if (project is IArchiveFolder archiveFolder && archiveFolder is object)
                {
                    archiveFolder.Copy(new DirectoryInfo(projectPath), false, true);
                }

                // The old flag is saved so a failed open can restore it. The flag is cleared
                // first, so the loaded project starts unmodified.
                bool modBuff    = IsProjectModified;
                try
                {
                    IsProjectModified = false;
                    // For the path "C:\Proj\Cell.prj" the split gives "C:\Proj" and "Cell.prj",
                    // and this joins them back into the same full path.
                    retValue = vcMediator.OpenProject(Path.Combine(projectPath, projectName));
                    if (retValue)
                    {
                        // Current state is replaced only on success; on failure the previously
                        // loaded project stays current.
                        currentProject          = project;
                        currentProjectPath      = projectPath;
                        currentProjectName      = projectName;
                    }
                    else
                    {
                        IsProjectModified = modBuff;
                    }
                }
                catch (SerializationException)
                {
                    // Only `SerializationException` is handled: the flag is restored, a localized
                    // message is logged to "General", and false is returned. Other exceptions
                    // propagate without restoring the flag.
                    IsProjectModified = modBuff;
                    MessageLog.LocalizableMessage("VCProjectError@LandaliaVisualConfigResources", null, null,
                        new Uri("SyritiaMsgHelp://Tool#0006"), MessageSeverity.Low, projectName);
                    MessageLogs.Show("General");
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns the file-name part of a path string, or the archive folder's `Name` plus ".prj";
        /// for any other type it returns `string.Empty`. `checkData` and `isNew` affect archives
        /// only.
        /// </summary>
        private string GetProjectName(object obj, bool checkData, bool isNew)
        {
            string projectName = string.Empty;

            if (obj is string)
            {
                // A path ending in a directory separator, such as "C:\Proj\", yields an empty file
                // name and so throws.
                string data = Path.GetFileName((string)obj);
                if (string.IsNullOrEmpty(data))
                {
                    throw new ArgumentException("Project contains no filename information!", "obj");
                }
                else
                {
                    projectName = data;
                }
            }

            if (obj is IArchiveFolder)
            {
                IArchiveFolder archiveFolder = (IArchiveFolder)obj;

                if (checkData)
                {
                    if (isNew)
                    {
                        // A new project needs a completely empty archive, with no files and no
                        // subfolders.
                        if (archiveFolder.Folders.Count != 0 || archiveFolder.Files.Count != 0)
                        {
                            throw new ArgumentOutOfRangeException("obj",
                                "The archive passed contains already data, please pass an empty archive!");
                        }
                    }
                    else
                    {
                        // Opening needs at least one file, including `<Name>.prj`.
                        if (archiveFolder.Files.Count == 0 || !archiveFolder.FileExists(archiveFolder.Name + ".prj"))
                        {
                            throw new ArgumentOutOfRangeException("obj",
                                "The archive passed should contain a functional VC project. If you passed an empty archive, call NewProject!");
                        }
                    }
                }

                // The name comes from the folder's `Name`, not from the files inside it.
                projectName = archiveFolder.Name + ".prj";
            }

            return projectName;
        }

        /// <summary>
        /// Despite its name, `projectName` holds a directory here. For an archive, every call
        /// creates a new temporary "VC" folder, even when `checkData` is false.
        /// </summary>
        private string GetProjectPath(object obj, bool checkData, bool isNew)
        {
            string projectName = string.Empty;

            if (obj is string)
            {
                // A bare "Cell.prj" gives an empty directory and a root such as "C:\" gives null;
                // `IsNullOrEmpty` rejects both.
                projectName = Path.GetDirectoryName((string)obj);

                if (string.IsNullOrEmpty(projectName))
                {
                    throw new ArgumentException("Project contains no directory information!", "obj");
                }
                else if (!Directory.Exists(projectName))
                {
                    throw new ArgumentException("Project contains no valid directory!", "obj");
                }
            }

            if (obj is IArchiveFolder)
            {
                if (checkData)
                {
                    IArchiveFolder archiveFolder = (IArchiveFolder)obj;

                    if (isNew)
                    {
                        if (archiveFolder.Folders.Count != 0 || archiveFolder.Files.Count != 0)
                        {
                            throw new ArgumentOutOfRangeException("obj",
                                "The archive passed contains already data, please pass an empty archive!");
                        }
                    }
                    else
                    {
                        if (archiveFolder.Files.Count == 0 || !archiveFolder.FileExists(archiveFolder.Name + ".prj"))
                        {
                            throw new ArgumentOutOfRangeException("obj",
                                "The archive passed should contain a functional VC project. If you passed an empty archive, call NewProject!");
                        }
                    }
                }

                // `NewProject`, `OpenProject` and `SaveProject` each get a separate temporary
                // folder when given an archive.
                projectName = ToolUtilities.CreateTemporaryToolFolder("VC");
            }

            return projectName;
        }

        /// <summary>
        /// Saves the VC project with the given options. If paramenter project is not null this will be the current project.
        /// </summary>
        /// <param name="project">
        /// Can be of type string, so it will be a file path
        /// or Syritia.ComponentManager.ArchiveFolder, so it will be the VC project in KRL archive file.
        /// </param>
        /// <returns>Always returns true</returns>
        public bool SaveProject(object project)
        {
            if (project != null)
            {
                if (!(project is string) && !(project is IArchiveFolder))
                {
                    throw new ArgumentException("Argument type is unknown!", "project");
                }

                // With `checkData` false, archive contents are not checked, but a string path must
                // still point into an existing directory.
                string projectPath = GetProjectPath(project, false, false);
                string projectName = GetProjectName(project, false, false);
                currentProject = project;
                currentProjectPath = projectPath;
                currentProjectName = projectName;
            }
            else
            {
                // Saving with no argument requires a project from an earlier New, Open or Save; a
                // fresh `CloseProject` leaves none.
                if (currentProject == null)
                {
                    throw new ToolProjectNotLoadedException(
                        string.Format(CultureInfo.InvariantCulture, "Error saving tool; no project opened!"));
                }
            }

            // The mediator writes to disk first, and the flag is cleared before any copy into the
            // archive, so a failed copy still leaves the project marked unmodified.
            vcMediator.SaveProject(Path.Combine(currentProjectPath, currentProjectName));
            IsProjectModified = false;

            // For an archive project, four companion files sharing the base name are copied from
            // the temporary folder back into the archive.
            if (currentProject is IArchiveFolder)
            {
                IArchiveFolder projectFolder = (IArchiveFolder)currentProject;
                // `BeginUpdate` and `EndUpdate` bracket the copies; if any copy throws,
                // `EndUpdate` is not reached.
                projectFolder.Archive.BeginUpdate();

                IArchiveFile file;
                string projBaseName;

                // Given "Cell.prj" this yields "Cell", which is used to build "Cell.prj",
                // "Cell.cnl", "Cell.grp" and "Cell.spl". Each must exist in the temporary folder,
                // or `File.OpenRead` throws `FileNotFoundException`.
                projBaseName = Path.GetFileNameWithoutExtension(currentProjectName);

                // The archive entry is created if missing so that `OpenWrite` has a target.
                file = projectFolder.GetFile(projBaseName + ".prj");
                if (!file.Exists)
                {
                    file.Create();
                }
                using (Stream projFileStream = File.OpenRead(Path.Combine(currentProjectPath, projBaseName + ".prj")))
                using (Stream projArchiveStream = file.OpenWrite())
                {
                    // Copies in 4096-byte chunks until `Read` returns 0. A 10000-byte file is
                    // written as 4096, 4096 and 1808 bytes.
                    byte[] buffer = new byte[4096];
                    int readed;

                    while ((readed = projFileStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        projArchiveStream.Write(buffer, 0, readed);
                    }
                }

                // Same copy as for ".prj", here for the ".cnl" file.
                file = projectFolder.GetFile(projBaseName + ".cnl");
                if (!file.Exists)
                {
                    file.Create();
                }
                using (Stream projFileStream = File.OpenRead(Path.Combine(currentProjectPath, projBaseName + ".cnl")))
                using (Stream projArchiveStream = file.OpenWrite())
                {
                    byte[] buffer = new byte[4096];
                    int readed;

                    while ((readed = projFileStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        projArchiveStream.Write(buffer, 0, readed);
                    }
                }

                // Same copy again, for the ".grp" file.
                file = projectFolder.GetFile(projBaseName + ".grp");
                if (!file.Exists)
                {
                    file.Create();
                }
                using (Stream projFileStream = File.OpenRead(Path.Combine(currentProjectPath, projBaseName+ ".grp")))
                using (Stream projArchiveStream = file.OpenWrite())
                {
                    byte[] buffer = new byte[4096];
                    int readed;

                    while ((readed = projFileStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        projArchiveStream.Write(buffer, 0, readed);
                    }
                }

                // Same copy again, for the ".spl" file.
                file = projectFolder.GetFile(projBaseName + ".spl");
                if (!file.Exists)
                {
                    file.Create();
                }
                using (Stream projFileStream = File.OpenRead(Path.Combine(currentProjectPath, projBaseName + ".spl")))
                using (Stream projArchiveStream = file.OpenWrite())
                {
                    byte[] buffer = new byte[4096];
                    int readed;

                    while ((readed = projFileStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        projArchiveStream.Write(buffer, 0, readed);
                    }
                }
                projectFolder.Archive.EndUpdate( );
            }

            // Success is never reported as false; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// Closes the current VC project.
        /// </summary>
        public void CloseProject()
        {
            // The mediator closes first; if it throws, the recorded project state is left
            // unchanged.
            vcMediator.CloseProject();
            currentProject = null;
            currentProjectPath = "";
            currentProjectName = "";
            // Raises `ProjectChanged` only if the project had been marked modified.
            IsProjectModified = false;
        }

        /// <summary>
        /// Gets the loaded VC project.
        /// </summary>
        public object CurrentProject
        {
            get { return currentProject; }
        }

        /// <summary>
        /// Raised when the project has been changed.
        /// </summary>
        public event EventHandler ProjectChanged;

        /// <summary>
        /// Version string for this tool.
        /// </summary>
        public string ToolVersion
        {
            get { return toolVersion; }
        }

        /// <summary>
        /// Stays empty until the startup handler has read the assembly version.
        /// </summary>
        private string toolVersion = String.Empty;

        /// <summary>
        /// Returns always false.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public bool ProjectUpdateRequired(object project)
        {
            if (project is null)
            {
                throw new ArgumentNullException(nameof(project));
            }
            else if (!(project is string) && !(project is IArchiveFolder))
            {
                throw new ArgumentException("Argument type is unknown!", nameof(project));
            }

            string projectPath = "";
            string projectName = "";

            // Repeats the string checks of `GetProjectPath` and `GetProjectName` inline, reporting
            // errors under the `project` parameter name.
            if (project is string)
            {
                projectPath = Path.GetDirectoryName((string)project);

                if (string.IsNullOrEmpty(projectPath))
                {
                    throw new ArgumentException("Project contains no directory information!", nameof(project));
                }
                else if (!Directory.Exists(projectPath))
                {
                    throw new ArgumentException("Project contains no valid directory!", nameof(project));
                }

                string data = Path.GetFileName((string)project);

                if (string.IsNullOrEmpty(data))
                {
                    throw new ArgumentException("Project contains no filename information!", nameof(project));
                }
                else
                {
                    projectName = data;
                }
            }

            if (project is IArchiveFolder)
            {
                IArchiveFolder archiveFolder = (IArchiveFolder)project;

                // Unlike `OpenProject`, this always checks that `<Name>.prj` exists, since no
                // `checkData` switch applies here.
                if (archiveFolder.Files.Count == 0 || !archiveFolder.FileExists(archiveFolder.Name + ".prj"))
                {
                    throw new ArgumentOutOfRangeException(nameof(project),
                        "The archive passed should contain a functional VC project!");
                }

                projectName = archiveFolder.Name + ".prj";
                // Only the .prj file is copied, into a new "VCVersionCheck" temporary folder; the
                // mediator needs nothing else to read the version.
                projectPath = ToolUtilities.CreateTemporaryToolFolder("VCVersionCheck");

                IArchiveFile file = archiveFolder.GetFile(projectName);
                // Already guaranteed by the `FileExists` check above, so normally the copy branch
                // runs.
                if (!file.Exists)
                {
                    throw new ArgumentException("The archive passed does not contain a functional VC project!", nameof(project));
                }
                else
                {
                    file.Copy(new DirectoryInfo(projectPath), false, true);
                }
            }

            // The version returned by the mediator is not used; whenever validation passes, the
            // method returns false.
            vcMediator.GetProjectVersion(Path.Combine(projectPath, projectName));
            return false;
        }

        /// <summary>
        /// unsupported.
        /// </summary>
        public void UpdateProject(object project)
        {
            // Throws a plain `Exception`, not `NotSupportedException`, for any argument.
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion ITool Members

        #region IToolVC Members

        /// <summary>
        /// No specific commands are supported right now.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="args"></param>
        public void ExecuteSpecificCommand(string command, params object[] args)
        {
            // Every command is rejected; the message names the command and the current
            // `systemName`.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                "Command {0} for tool {1} not supported!", command, systemName));
        }
        #endregion IToolVC Members

        #region Additional Interfaces, Properties, Methods and Events

        /// <summary>
        /// Defaults to "VC" and can be replaced through `SystemName`; `ExecuteSpecificCommand`
        /// reports the current value.
        /// </summary>
        string systemName = "VC";

        /// <summary>
        /// Gets the tools system name.
        /// </summary>
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }

        /// <summary>
        /// Gets the container of all output window tabs for all tools.
        /// </summary>
        public IMessageLogs2 MessageLogs
        {
            get { return messageLogs2;}
        }

        /// <summary>
        /// Gets the tab holding all general messages.
        /// </summary>
        public IMessageLog2 MessageLog
        {
            get {return generalMessageLog;}
        }
        #endregion Additional Interfaces, Properties, Methods and Events
    }
}
