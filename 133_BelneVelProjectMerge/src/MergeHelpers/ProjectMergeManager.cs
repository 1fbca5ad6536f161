namespace BelneVel.ProjectMerge.MergeHelpers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using Syritia.Components;
    using Syritia.ObjectStore;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.Contracts;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Diff.Contracts;
    using BelneVel.Diff.DataContracts;
    using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
    using BelneVel.ProjectMerge.Properties;
    using BelneVel.ProjectMerge.Utilities;

    /// <summary>
    /// Holds the merge of one controller of the open project (offline) with the same controller
    /// of another project (online): the controller's active project, or a project file the user
    /// picked.
    /// </summary>
    public class ProjectMergeManager : INotifyPropertyChanged, IDisposable
    {
        private readonly System.Version solutionVersion;

        private readonly Guid solutionIdentifier;

        private readonly TypedComparerDescription[] comparerDescriptions;

        private ICompareService compareService;

        private string progressText;

        private int progressValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectMergeManager"/> class.
        /// </summary>
        /// <param name="offlineController">The controller of the open project.</param>
        /// <param name="offlineObjectStore">The object store of the open project.</param>
        /// <param name="offlineCell">The cell of the open project.</param>
        /// <param name="solutionVersion">The version of the open project.</param>
        /// <param name="solutionIdentifier">The identifier of the open project.</param>
        /// <param name="mergeEnvironment">The component that started the merge.</param>
        /// <param name="messageLogger">The logger of the merge.</param>
        /// <param name="serviceProvider">The component framework.</param>
        /// <param name="comparerDescriptions">The configured comparers of the object diff service.</param>
        internal ProjectMergeManager(
            IDeviceController offlineController,
            IObjectStore offlineObjectStore,
            ICell offlineCell,
            System.Version solutionVersion,
            Guid solutionIdentifier,
            IProjectMergeManagerEnvironment mergeEnvironment,
            MessageLogger messageLogger,
            ISyritiaComponentFramework serviceProvider,
            TypedComparerDescription[] comparerDescriptions)
        {
            this.OfflineController = offlineController;
            this.OfflineObjectStore = offlineObjectStore;
            this.OfflineCell = offlineCell;
            this.solutionVersion = solutionVersion;
            this.solutionIdentifier = solutionIdentifier;
            this.MergeEnvironment = mergeEnvironment;
            this.MessageLogger = messageLogger;
            this.ServiceProvider = serviceProvider;
            this.comparerDescriptions = comparerDescriptions;
            this.IsNoMergeNeeded = true;
            this.SelectedMergeProjectType = SelectedMergeProject.ActiveProject;
            this.OfflineExternalFileManifests = GetExternalFileManifests(offlineController);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the compare service of the shell.
        /// </summary>
        public ICompareService CompareService
        {
            get
            {
                return this.compareService ?? (this.compareService = this.ServiceProvider.GetServiceSafe<ICompareService>());
            }
        }

        /// <summary>
        /// Gets the configured comparers of the object diff service.
        /// </summary>
        public TypedComparerDescription[] ComparerDescriptions
        {
            get { return this.comparerDescriptions; }
        }

        /// <summary>
        /// Gets or sets the controller found for the merge (set while the controller's project is fetched).
        /// </summary>
        public FullDeviceInfo DeviceInfo { get; set; }

        /// <summary>
        /// Gets a value indicating whether the offline controller's project is complete.
        /// </summary>
        public bool IsComplete
        {
            get { return new AtomsServicesComponent(this.OfflineObjectStore).IsComplete(this.OfflineController); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this controller needs no merge.
        /// </summary>
        public bool IsNoMergeNeeded { get; set; }

        /// <summary>
        /// Gets or sets the project file the user picked.
        /// </summary>
        public ProjectInfo ManualProject { get; set; }

        /// <summary>
        /// Gets how the online controller was found in the online project.
        /// </summary>
        internal ControllerMatchType MatchType { get; private set; }

        /// <summary>
        /// Gets the component that started the merge.
        /// </summary>
        public IProjectMergeManagerEnvironment MergeEnvironment { get; private set; }

        /// <summary>
        /// Gets the logger of the merge.
        /// </summary>
        public MessageLogger MessageLogger { get; private set; }

        /// <summary>
        /// Gets the cell of the open project.
        /// </summary>
        public ICell OfflineCell { get; private set; }

        /// <summary>
        /// Gets the controller of the open project.
        /// </summary>
        public IDeviceController OfflineController { get; private set; }

        /// <summary>
        /// Gets the external files of the offline controller by their upper-case archive path.
        /// </summary>
        public IDictionary<string, IExternalFile> OfflineExternalFileManifests { get; private set; }

        /// <summary>
        /// Gets the object store of the open project.
        /// </summary>
        public IObjectStore OfflineObjectStore { get; private set; }

        /// <summary>
        /// Gets the cell of the compared project.
        /// </summary>
        public ICell OnlineCell { get; private set; }

        /// <summary>
        /// Gets the controller of the compared project that matches the offline controller.
        /// </summary>
        public IDeviceController OnlineController { get; private set; }

        /// <summary>
        /// Gets the external files of the online controller by their upper-case archive path.
        /// </summary>
        public IDictionary<string, IExternalFile> OnlineExternalFileManifests { get; private set; }

        /// <summary>
        /// Gets or sets the object store the compared project is opened in.
        /// </summary>
        public IObjectStore OnlineObjectStore { get; set; }

        /// <summary>
        /// Gets or sets the text of the current step.
        /// </summary>
        public string ProgressText
        {
            get
            {
                return this.progressText;
            }

            set
            {
                this.progressText = value;
                this.FirePropertyChanged("ProgressText");
            }
        }

        /// <summary>
        /// Gets the progress in percent; 100 when the compared project is loaded (or could not be).
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            private set
            {
                this.progressValue = value;
                this.FirePropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Gets or sets which project the controller is compared with.
        /// </summary>
        public SelectedMergeProject SelectedMergeProjectType { get; set; }

        /// <summary>
        /// Gets the component framework.
        /// </summary>
        public ISyritiaComponentFramework ServiceProvider { get; private set; }

        /// <summary>
        /// Releases the references to the compared project.
        /// </summary>
        public void Dispose()
        {
            this.OnlineController = null;
            this.OnlineCell = null;
            this.OnlineExternalFileManifests = null;
        }

        /// <summary>
        /// Fetches the compared project (the picked file, or the controller's project of this
        /// solution), opens it in <see cref="OnlineObjectStore"/> and finds the controller matching
        /// the offline one. Ends with progress 100 in every case.
        /// </summary>
        /// <param name="communicationWrapper">Fetches projects from the controller.</param>
        /// <param name="solutionName">The name of the open project.</param>
        /// <param name="version">The version of the open project.</param>
        /// <param name="identifier">The identifier of the open project.</param>
        /// <param name="manualProject">The project file the user picked, or null.</param>
        internal void GetProjectsInformation(DeploymentCommunicationWrapper communicationWrapper, string solutionName, System.Version version, Guid identifier, ProjectInfo manualProject)
        {
            this.ReportProgress(Resources.Initializing, 0);
            try
            {
                if (this.SelectedMergeProjectType == SelectedMergeProject.DontMerge)
                {
                    return;
                }

                FileInfo projectFile;
                if (this.SelectedMergeProjectType == SelectedMergeProject.ManualProject && manualProject != null)
                {
                    projectFile = new FileInfo(manualProject.Path);
                }
                else
                {
                    projectFile = communicationWrapper.DownloadProjectVersionFromController(this, new ProjectInfo(solutionName, identifier, new BelneVel.Contracts.Version(version ?? this.solutionVersion)));
                }

                if (projectFile == null || !projectFile.Exists)
                {
                    throw new FileNotFoundException(Resources.ErrorCannotCreateTempFile);
                }

                this.ReportProgress(Resources.BuildMergeTree, 50);
                if (this.OnlineObjectStore.Solution.IsOpen)
                {
                    this.OnlineObjectStore.Solution.Close();
                }

                this.OnlineObjectStore.Solution.Open(projectFile.FullName);
                this.OnlineCell = new AtomsServicesComponent(this.OnlineObjectStore).TheCell;
                this.OnlineController = this.FindOnlineController();
                this.OnlineExternalFileManifests = GetExternalFileManifests(this.OnlineController);
                if (this.OnlineController == null)
                {
                    this.MessageLogger.AddError(Resources.ProjectDoesNotCointainsDeviceControllers);
                }
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                this.MessageLogger.AddError(string.Format("{0}: {1}", this.OfflineController.Name, exception.Message));
                this.OnlineController = null;
            }
            finally
            {
                this.ReportProgress(Resources.Done, 100);
            }
        }

        /// <summary>
        /// Sets the current step and hands it on to the environment's progress callback.
        /// </summary>
        /// <param name="text">The text of the step.</param>
        /// <param name="value">The percentage; a negative value only begins the progress.</param>
        internal void ReportProgress(string text, int value)
        {
            this.ProgressText = text;
            if (value >= 0)
            {
                this.ProgressValue = value;
            }

            var callback = this.MergeEnvironment == null ? null : this.MergeEnvironment.ReportProgressCallback;
            if (callback != null)
            {
                callback(this, new ProgressChangedEventArgs(value, text));
            }
        }

        private static IDictionary<string, IExternalFile> GetExternalFileManifests(IDeviceController controller)
        {
            var manifests = new Dictionary<string, IExternalFile>();
            if (controller == null || controller.ExternalFiles == null)
            {
                return manifests;
            }

            foreach (var externalFile in controller.ExternalFiles.Where(file => !string.IsNullOrEmpty(file.ArchiveFolderPath)))
            {
                manifests[externalFile.ArchiveFolderPath.ToUpperInvariant()] = externalFile;
            }

            return manifests;
        }

        /// <summary>
        /// Finds the online controller: the one of the same identifier, else the only one of a
        /// picked project, else the one of the same name.
        /// </summary>
        private IDeviceController FindOnlineController()
        {
            if (this.OnlineCell == null)
            {
                return null;
            }

            var controllers = this.OnlineCell.DeviceControllers.ToList();
            var controller = controllers.FirstOrDefault(c => string.Equals(c.Identifier, this.OfflineController.Identifier, StringComparison.OrdinalIgnoreCase));
            if (controller != null)
            {
                this.MatchType = ControllerMatchType.ControllerIdentifier;
                return controller;
            }

            if (this.SelectedMergeProjectType == SelectedMergeProject.ManualProject && controllers.Count == 1)
            {
                this.MatchType = ControllerMatchType.Manual;
                return controllers[0];
            }

            controller = controllers.FirstOrDefault(c => string.Equals(c.Name, this.OfflineController.Name, StringComparison.Ordinal));
            if (controller != null)
            {
                this.MatchType = ControllerMatchType.Name;
            }

            return controller;
        }

        private void FirePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
