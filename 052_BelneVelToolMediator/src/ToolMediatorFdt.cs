using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Syritia.Archive;
using Syritia.Components;
using Syritia.Tool;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// This class implements the <see cref="ITool"/> interface for the FDT tool.
    /// The project handling is forwarded to the FDT mediator.
    /// </summary>
    public class ToolMediatorFdt : SyritiaComponent, ITool
    {
        #region Private data members

        /// <summary>
        /// Returned by ExecuteSpecificCommand in its message and overwritten by the mediator with
        /// the configured system name during startup, so the configuration, not this initial value,
        /// decides the key under which this tool is found.
        /// </summary>
        private string systemName = "Fdt";
        private string currentProjectPath = String.Empty;
        private string currentProjectName = String.Empty;

        // Mediator used for forwarding several jobs.
        private IFdtMediator2 fdtMediator;

        // Archive containing the currently used project.
        private object currentProject;

        // Messages of this library are logged to this IMessageLog instance.
        private IMessageLogs2 messageLogs2;

        // Messages of this library are logged to this IMessageLog instance.
        private IMessageLog2 generalMessageLog;

        // Flag for indicating that the project was modified.
        private bool modified;

        // The version of the FDT tool
        private string toolVersion = String.Empty;

        #endregion

        /// <summary>
        /// Performs the initialization of this tool in its overriding. 
        /// This method is called once during the startup.
        /// </summary>
        public override void Initialize()
        {
            // Service lookups are deferred to the startup events because other components may not
            // be registered yet while Initialize runs; the container event subscription waits
            // until startup has completed.
            ComponentFramework.StartupCompleting += new EventHandler(ComponentFramework_StartupCompleting);
            ComponentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
        }

        /// <summary>
        /// Prepares the execution of the component functionality.
        /// </summary>
        /// <param name="sender">Unused object reference.</param>
        /// <param name="e">Arguments belonging to the custom event handler.</param>
        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
            // get instance for accessing message logs
            messageLogs2 = GetService(typeof(IMessageLogs2)) as IMessageLogs2;
            // Every service checked here is required; a missing one aborts startup rather than
            // failing later on first use.
            if (messageLogs2 == null)
            {
                throw new ServiceNotFoundException("Service for OutputWindow not found!");
            }

            // Log messages to the general message log
            generalMessageLog = messageLogs2.GetMessageLog("General");
            if (generalMessageLog == null)
            {
                throw new ServiceNotFoundException("Service for OutputWindowTab General not found!");
            }

            // Query the FDT mediator service.
            fdtMediator = GetService(typeof(IFdtMediator2)) as IFdtMediator2;
            if (fdtMediator == null)
            {
                throw new ServiceNotFoundException("IFdtMediator2");
            }

            // Query the tool version
            FileVersionInfo fvi = null;
            // Any failure reading the container assembly's version is turned into a
            // ToolGeneralException, and the original exception is not kept as the inner exception.
            try
            {
                // Version is available at FDT container
                fvi = ToolUtilities.GetFileVersionInfoFromAssembly("Syritia.Fdt.ContainerImpl.dll");
            }
            catch
            {
                throw new ToolGeneralException(
                    string.Format(CultureInfo.InvariantCulture,
                    "The version of the FdtContainer could not be retrieved!"));
            }

            // Reached only when the lookup succeeded, so the version reported by ToolVersion is
            // the container's product version and not this assembly's.
            toolVersion = fvi.ProductVersion;
        }

        /// <summary>
        /// Will be called when all SYRITIA.FT components were started.
        /// </summary>
        /// <param name="sender">Unused object reference.</param>
        /// <param name="e">Arguments belonging to the custom event handler.</param>
        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            ISyritiaFdtContainer syritiaFdtContainer = GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;
            if (syritiaFdtContainer == null)
            {
                throw new ServiceNotFoundException("ISyritiaFdtContainer");
            }
            // From here on, any project change reported by the container marks this tool modified,
            // which raises ProjectChanged through the IsProjectModified setter.
            syritiaFdtContainer.ProjectChanged += new EventHandler<ProjectChangedEventArgs>(syritiaFdtContainer_ProjectChanged);
        }

        private void syritiaFdtContainer_ProjectChanged(object sender, ProjectChangedEventArgs e)
        {
            // Only sets the flag to true; it is cleared only by NewProject, OpenProject,
            // SaveProject, CloseProject or a caller setting the property.
            IsProjectModified = true;
        }

        #region Implementation of ITool

        /// <summary>
        /// This property determines whether the tool component is able to compile the open project or not.
        /// </summary>
        public bool CanCompile => false;

        /// <summary>
        /// This method is not supported for FDT.
        /// </summary>
        public void CompileAsync()
        {
            // CanCompile is always false, so callers that check it first never reach this.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This property determines whether the compilation is running or not. Please check if the compilation is still
        /// running before closing the project because it could lead to a data loss.
        /// </summary>
        public bool IsCompiling => false;

        /// <summary>
        /// Raised when the compilation has been completed. If the compilation is canceled,
        /// the <see cref="T:System.ComponentModel.AsyncCompletedEventArgs.Cancelled"/> property of the event args
        /// passed to your callback method will be set to true. If an exception occurred during the async compilation,
        /// the <see cref="T:System.ComponentModel.AsyncCompletedEventArgs.Error"/> property will be set to the exception.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> CompileCompleted;

        /// <summary>
        /// This method is not supported for FDT.
        /// </summary>
        public string[] GetCompiledFiles(object project)
        {
            // An empty array rather than null, so callers can iterate the result without a null
            // check.
            return new string[0];
        }

        /// <summary>
        /// Get/set a value indicating whether the project and a tool have equal data or there are unsaved modification.
        /// </summary>
        public bool IsProjectModified
        {
            get
            {
                // Once the flag is true it stays true without asking the mediator again; only
                // while it is false is the mediator's changed state pulled in, so a change seen
                // there makes this property latch true.
                if (!modified)
                {
                    // Assigning the field directly skips OnModificationChanged, so a change picked
                    // up in the getter raises no ProjectChanged event.
                    modified = fdtMediator.IsProjectChanged;
                }
                return modified;
            }
            set 
            {
                // The event fires only when the value actually flips, so repeated resets to false
                // after saving or closing stay silent.
                if (modified != value)
                {
                    this.modified = value;
                    OnModificationChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the tool UI. May not be
        /// supported be some tools, dependent on the UI technology used.
        /// </summary>
        public bool Visible
        {
            get
            {
                // always visible
                return true;
            }
            // Ignored; the mediator sets Visible only for the MP tool, and this tool always
            // reports itself visible.
            set { }
        }

        /// <summary>
        /// Performs the modification changed event.
        /// </summary>
        protected virtual void OnModificationChanged()
        {
            // The delegate is copied into a local so that a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            EventHandler handler = ProjectChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts up the tool. From now on the methods of {@link ITool} can be invoked.
        /// This method may be called more than once. Should do nothing if called for running tool.
        /// </summary>
        public void Start() {}

        /// <summary>
        /// Ends tool's execution. After calling this method no other method of {@link ITool}
        /// may be called. If IsProjectModified return true, the option to save the project
        /// should be available. User can also cancel this method execution to have a chance to
        /// save the project manually.
        /// Attempts to close the project if working in single window mode.
        /// </summary>
        public void Close() {}

        /// <summary>
        /// Creates a new project.
        /// If the parameter project is null, the untitled specified project is referred.
        /// The parameter project can be either a string containing the path of an existing file (in
        /// this case the tool working folder is set to the containing folder) or a {@link IArchiveEntry}
        /// in which case the related tool must create and handle the correct working folders
        /// and file names. In the last case, the project passed as third parameter can be either
        /// an {@link IArchiveFdt} containing the meta model of the tool proper file format or
        /// a string path of a file handled by {@link IGenerator}.
        /// </summary>
        /// <param name="project"></param>
        [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
        public void NewProject(object project)
        {
            string projectPath = String.Empty;
            string projectName = String.Empty;
            // Only null, a file path string or an archive folder is accepted; any other type fails
            // before any state is touched.
            if (project != null &&
                !(project is string) &&
                !(project is IArchiveFolder))
            {
                throw new ArgumentOutOfRangeException("project", "Project type unsupported!");
            }

            if (project == null)
            {
                // With no target, a fixed name and a fresh temporary folder are used, so a later
                // SaveProject(null) writes to that temporary location.
                projectName = "UNTITLED.fdt";
                // temporary project
                projectPath = ToolUtilities.CreateTemporaryToolFolder("Fdt");
            }
            else
            {
                // For a new project an archive must be empty and a string path's directory must
                // already exist; both helpers throw otherwise.
                projectPath = GetProjectPath(project, true, true);
                projectName = GetProjectName(project, true, true);
            }

            // The mediator call comes before the fields are updated, so if it throws, the previous
            // project remains current.
            fdtMediator.NewProject();

            currentProject = project;
            currentProjectPath = projectPath;
            currentProjectName = projectName;

            // new project can't be modified
            IsProjectModified = false;
        }

        /// <summary>
        /// Opens a project.
        /// If the parameter project is null, the untitled specified project is referred.
        /// The parameter project can be either a string containing the path of an existing file (in
        /// this case the tool working folder is set to the containing folder) or a {@link IArchiveEntry}
        /// in which case the related tool must create and handle the correct working folders
        /// and file names. In the last case, the project passed as third parameter can be either
        /// an {@link IArchiveEntry} containing the meta model of the tool proper file format or
        /// a string path of a file handled by {@link IGenerator}.
        /// </summary>
        public bool OpenProject(object project)
        {
            // Unlike NewProject, null is rejected here, because there is nothing to open.
            string projectPath = "";
            string projectName = "";
            bool retVal = false;

            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (!(project is string) &&
                !(project is IArchiveFolder))
            {
                throw new ArgumentException("Argument type is unknown!", "project");
            }

            // For an archive this also creates a fresh temporary folder on every call, and the
            // folder contents are copied into it next so the mediator can open a real file.
            projectPath = GetProjectPath(project, true, false);
            projectName = GetProjectName(project, true, false);

            if (project is IArchiveFolder)
            {
                (project as IArchiveFolder).Copy(new DirectoryInfo(projectPath), false, true);
            }

            // try to open project
            try
            {
                // The file opened is "<folder>.fdt" inside the temporary copy for an archive, or
                // the given file itself for a path.
                retVal = fdtMediator.OpenProject(Path.Combine(projectPath, projectName));
                // On a false result the current project and its fields are left as they were, and
                // the false is passed back to the caller.
                if (retVal)
                {
                    currentProject = project;
                    currentProjectPath = projectPath;
                    currentProjectName = projectName;

                    // new project can't be modified
                    IsProjectModified = false;
                }
            }
            catch (SerializationException)
            {
                // A project that cannot be deserialized is reported in the message log instead of
                // being thrown, and the method returns false.
                MessageLog.LocalizableMessage("FdtProjectError@LandaliaVisualConfigResources", null, null, new Uri("SyritiaMsgHelp://Tool#0006"), MessageSeverity.Error, projectName);
                // switch to the message log
                MessageLogs.Show("General");
            }
            return retVal;
        }

        /// <summary>
        /// Helper method for extracting the filename.
        /// </summary>
        /// <param name="obj">The sent object.</param>
        /// <param name="checkData">The flag determines whether the data is checked.</param>
        /// <returns>The name of the given object.</returns>
        private string GetProjectName(object obj, bool checkData, bool isNew)
        {
            // Returns an empty string for types other than string and IArchiveFolder; callers
            // reject those types before calling.
            string projectName = String.Empty;

            if (obj is string)
            {
                // For a path such as C:\p\a.fdt this gives "a.fdt"; a path ending in a separator
                // gives an empty name and is rejected.
                string fileName = Path.GetFileName((string)obj);
                if (String.IsNullOrEmpty(fileName))
                {
                    throw new ArgumentException("Project contains no filename information!", "obj");
                }
                projectName = fileName;
            }

            if (obj is IArchiveFolder)
            {
                IArchiveFolder archiveFolder = (IArchiveFolder)obj;

                // Same archive checks as GetProjectPath; both run when both helpers are called, so
                // the rules must stay the same in each.
                if (checkData)
                {
                    if (isNew)
                    {
                        if (archiveFolder.Folders.Count != 0 ||
                            archiveFolder.Files.Count != 0)
                        {
                            throw new ArgumentOutOfRangeException("obj", "The archive passed contains already data, please pass an empty archive!");
                        }
                    }
                    else
                    {
                        // An existing archive must hold a file named after the folder, for example
                        // folder "Cell1" needs "Cell1.fdt".
                        if (archiveFolder.Files.Count == 0 ||
                            !archiveFolder.FileExists(archiveFolder.Name + ".fdt"))
                        {
                            throw new ArgumentOutOfRangeException("obj", "The archive passed should contain a functional VC project. If you passed an empty archive, call NewProject!");
                        }
                    }
                }

                // The name comes from the folder name whether or not checks ran, so SaveProject
                // and OpenProject agree on which file is written and read.
                projectName = archiveFolder.Name + ".fdt";
            }

            return projectName;
        }

        /// <summary>
        /// Helper method for extracting the directory name.
        /// </summary>
        /// <param name="obj">The sent object.</param>
        /// <param name="checkData">The flag determines whether the data is checked.</param>
        /// <returns>The directory of the given object.</returns>
        private string GetProjectPath(object obj, bool checkData, bool isNew)
        {
            // Returns an empty string for unsupported types; callers filter those out before
            // calling.
            string projectPath = String.Empty;

            // check the sent object for being a path or a IArchiveFolder
            if (obj is string)
            {
                // A bare file name such as "a.fdt" has no directory part and is rejected, which
                // means the caller must pass a path with a directory.
                projectPath = Path.GetDirectoryName((string)obj);
                if (String.IsNullOrEmpty(projectPath))
                {
                    throw new ArgumentException("Project contains no directory information!", "obj");
                }
                // Only the directory has to exist; the file itself may be missing, because
                // NewProject and SaveProject create it.
                if (!Directory.Exists(projectPath))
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
                        if (archiveFolder.Folders.Count != 0 ||
                            archiveFolder.Files.Count != 0)
                        {
                            throw new ArgumentOutOfRangeException("obj", "The archive passed contains already data, please pass an empty archive!");
                        }
                    }
                    else
                    {
                        if (archiveFolder.Files.Count == 0 ||
                            !archiveFolder.FileExists(archiveFolder.Name + ".fdt"))
                        {
                            throw new ArgumentOutOfRangeException("obj", "The archive passed should contain a functional Fdt project. If you passed an empty archive, call NewProject!");
                        }
                    }
                }

                // Create a temporary tool folder and copy the files there
                projectPath = ToolUtilities.CreateTemporaryToolFolder("Fdt");
            }
            return projectPath;
        }

        /// <summary>
        /// Saves the currently opened project.
        /// </summary>
        /// <remarks>If parameter is null then the method will save the last used project in default location.</remarks>
        /// <param name="project">The project to save, if <see cref="IArchiveFolder"/> or <see cref="string"/> it will written in default locations,
        /// otherwise can be null to save project in last defined location</param>
        public bool SaveProject(object project)
        {
            // Passing a project redirects the save and makes it the current project; no content
            // checks are made on the target here.
            if (project != null)
            {
                if (!(project is string) && !(project is IArchiveFolder))
                {
                    throw new ArgumentException("Argument type is unknown!", "project");
                }
                string projectPath = GetProjectPath(project, false, false);
                string projectName = GetProjectName(project, false, false);
                currentProject = project;
                currentProjectPath = projectPath;
                currentProjectName = projectName;
            }
            else
            {
                // Saving with null needs an earlier New, Open or Save call that set a current
                // project.
                if (currentProject == null)
                {
                    throw new ToolProjectNotLoadedException(
                        string.Format(CultureInfo.InvariantCulture, "Error saving tool; no project opened!"));
                }
            }

            // The tool always writes to the working file first; for an archive, that file is then
            // copied into the archive below.
            fdtMediator.SaveProject(Path.Combine(currentProjectPath, currentProjectName));

            // save project to storage
            // new project can't be modified
            IsProjectModified = false;

            // does the archive have to be updated too?
            if (currentProject is IArchiveFolder)
            {
                // beginning of session
                IArchiveFolder folder = (IArchiveFolder)currentProject;
                // Begin/EndUpdate bracket the write; EndUpdate is not in a finally block, so an
                // exception from GetFile or Create leaves the session open.
                folder.Archive.BeginUpdate();

                // overwrite the corresponding fdt file
                IArchiveFile archiveFile = folder.GetFile(currentProjectName);
                // The archive entry must exist before OpenWrite, so a first save into an empty
                // archive creates it.
                if (!archiveFile.Exists)
                {
                    archiveFile.Create();
                }

                // write the data several times in case of an error
                bool saved = false;
                for (int i = 0; i < 4; i++)
                {
                    // Up to four attempts; if all of them fail the project stays modified and
                    // the method returns false.
                    if(SaveData(archiveFile))
                    {
                        saved = true;
                        break;
                    }
                }

                // end of session and release the archive
                folder.Archive.EndUpdate();

                if (!saved)
                {
                    IsProjectModified = true;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the data into the storage and stores this file in the archive.
        /// </summary>
        /// <param name="archiveFile">The archive file to save this project.</param>
        /// <returns>True, if the data was written to the archive.</returns>
        private bool SaveData(IArchiveFile archiveFile)
        {
            try
            {
                // Copies the working file into the archive entry; the output stream is flushed
                // after every 4096-byte block.
                using(Stream inputFile = File.OpenRead(Path.Combine(currentProjectPath, currentProjectName)))
                {
                    using(Stream outputFile = archiveFile.OpenWrite())
                    {
                        byte[] tempbuffer = new byte[4096];
                        int ireadind;
                        while ((ireadind = inputFile.Read(tempbuffer, 0, tempbuffer.Length)) > 0)
                        {
                            outputFile.Write(tempbuffer, 0, ireadind);
                            outputFile.Flush();
                        }
                    }
                }
            }
            catch(Exception)
            {
                // Any failure, whether reading, opening or writing, counts as a failed attempt so
                // the caller can retry.
                return false;
            }

            // operation is successful
            return true;
        }

        /// <summary>
        /// Closes the currently opened project, except in single window mode when {@link ITool#Close() ITool.close()} is called.
        /// It is up to the tool if it will ask the user to save modifications, or discard them. If a modified project
        /// can't be closed, {@link Syritia.Tool.ToolOperationException Syritia.Tool.ToolOperationException} is thrown.
        /// </summary>
        public void CloseProject()
        {
            // The mediator closes the project first; the fields are cleared and the modified flag
            // reset only after that call returns.
            fdtMediator.CloseProject();
            currentProject = null;
            currentProjectPath = "";
            currentProjectName = "";
            IsProjectModified = false;
        }

        /// <summary>
        /// The object passed to the last call to {@link #NewProject()} or to
        /// {@link #OpenProject(Object)}. If no project has been opened it must be null.
        /// </summary>
        public object CurrentProject => currentProject;

        /// <summary>
        /// Raised when project opening status changes.
        /// </summary>
        public event EventHandler ProjectChanged;

        /// <summary>
        /// The version of the tool: Should be changed, if syntax or format of this tool file changes.
        /// </summary>
        public string ToolVersion => toolVersion;

        /// <summary>
        /// Returns a flag indicating whether or not update of project is required
        /// based on corresponding version of the tool.
        /// </summary>
        /// <param name="project">Project to be evaluated of type IArchiveFolder or string.</param>
        /// <returns>Flag indicating whether or not project defined by the path needs to be updated.</returns>
        public bool ProjectUpdateRequired(object project)
        {
            // Validates the argument just as OpenProject does, and copies an archive into a
            // temporary folder, but the result is always false.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            if (!(project is string) && !(project is IArchiveFolder))
            {
                throw new ArgumentException("Argument type is unknown!", "project");
            }

            string projectPath = "";
            if (project is string)
            {
                projectPath = Path.GetDirectoryName((string)project);
                if (String.IsNullOrEmpty(projectPath))
                {
                    throw new ArgumentException("Project contains no directory information!", "project");
                }
                if (!Directory.Exists(projectPath))
                {
                    throw new ArgumentException("Project contains no valid directory!", "project");
                }

                string projectName = Path.GetFileName((string)project);
                if (String.IsNullOrEmpty(projectName))
                {
                    throw new ArgumentException("Project contains no filename information!", "project");
                }
            }

            if (project is IArchiveFolder)
            {
                IArchiveFolder archive = (IArchiveFolder)project;

                if (archive.Files.Count == 0 ||
                    !archive.FileExists(archive.Name + ".fdt"))
                {
                    throw new ArgumentOutOfRangeException("project", "The archive passed should contain a functional Fdt project!");
                }

                // A separate temporary folder name keeps this copy apart from the working folders
                // used for New, Open and Save.
                projectPath = ToolUtilities.CreateTemporaryToolFolder("FdtVersionCheck");
                archive.Copy(new DirectoryInfo(projectPath), false, true);
            }

            return false;
        }

        /// <summary>
        /// Updates a project with corrupt version to the tool's new version.
        /// </summary>
        /// <param name="project"></param>
        public void UpdateProject(object project)
        {
            // Never reached through this code, because ProjectUpdateRequired always returns false.
            throw new Exception("The method or operation is not implemented.");
        }

        ///<summary>
        /// Execute a tool specific command.
        ///</summary>
        /// <param name="command">Command name.</param>
        /// <param name="args">Command arguments.</param>
        public void ExecuteSpecificCommand(string command, params object[] args)
        {
            // This tool has no specific commands, so every command name is rejected.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Command {0} for tool {1} not supported!", command, systemName)); // tool specific
        }

        /// <summary>
        /// Returns the system name of the tool.
        /// </summary>
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }

        #region IToolMessage members

        /// <summary>
        /// Gets a reference to the OutputWindow
        /// </summary>
        public IMessageLogs2 MessageLogs => messageLogs2;

        /// <summary>
        /// Gets a reference to output window's view where messages of this tool are logged.
        /// </summary>
        public IMessageLog2 MessageLog => generalMessageLog;

        #endregion

        #endregion
    }
}
