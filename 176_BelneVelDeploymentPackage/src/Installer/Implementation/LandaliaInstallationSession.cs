namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using CoreUtil.ExceptionHandling;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.IO;
    using BelneVel.Atoms.Device;
    using BelneVel.Contracts.Deployment;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts.ProjectMonitoring;

    /// <summary>
    /// Base class for an installation session.
    /// </summary>
    /// <typeparam name="T">Type of project info.</typeparam>
    public abstract class LandaliaInstallationSession<T> : IInstallationSession
        where T : class
    {
        private readonly ReinitState reinitState = new ReinitState();
        private T projectInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaInstallationSession{T}"/> class.
        /// </summary>
        /// <param name="deviceInfo">The device info.</param>
        /// <param name="isKrcRunning">if set to <c>true</c> [is krc running].</param>
        /// <param name="installationSource">The source of initialization.</param>
        protected LandaliaInstallationSession(FullDeviceInfo deviceInfo, bool isKrcRunning, InstallationSource installationSource)
        {
            this.DeviceInfo = deviceInfo;
            this.Modifications = new List<ModificationBase>();
            this.Notifications = new List<MessageInfo>();
            this.PostActions = new List<PostAction>();
            this.PreActions = new List<InstallAction>();
            this.Actions = new List<InstallAction>();
            this.IsKrcRunning = isKrcRunning;
            this.InstallationSource = installationSource;
            // Captured once at construction, so later changes to the initial installation state
            // are not seen by this session.
            this.IsInitalState = KrcInitialInstallationState.GetValue();
        }

        /// <summary>
        /// Gets a value indicating whether a reboot is forced.
        /// </summary>
        public abstract bool ForceReboot { get; }

        /// <summary>
        /// Gets the source of initialization.
        /// </summary>
        /// <value>
        /// The installation source.
        /// </value>
        public InstallationSource InstallationSource { get; }

        /// <summary>
        /// Gets a value indicating whether the KRC is running or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the KRC is running the moment the installation session was started; otherwise, <c>false</c>.
        /// </value>
        public bool IsKrcRunning { get; }

        /// <summary>
        /// Gets the actions.
        /// </summary>
        /// <value>
        /// The actions.
        /// </value>
        public List<InstallAction> Actions { get; }

        /// <summary>
        /// Gets or sets the backup path.
        /// </summary>
        /// <value>
        /// The backup path.
        /// </value>
        public string BackupPath { get; internal set; }

        /// <summary>
        /// Gets the device info.
        /// </summary>
        /// <value>
        /// The device info.
        /// </value>
        public FullDeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Gets the filter to exclude during installation.
        /// </summary>
        /// <value>
        /// The filter.
        /// </value>
        public virtual FileSelector ExcludeFilter { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="LandaliaInstallationSession{T}"/> is merged.
        /// </summary>
        /// <value>
        ///   <c>true</c> if merged; otherwise <c>false</c>.
        /// </value>
        public bool MergeWithBase { get; protected set; }

        /// <summary>
        /// Gets the modifications.
        /// </summary>
        /// <value>
        /// The modifications.
        /// </value>
        public IList<ModificationBase> Modifications { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [modificationsincluded].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [modificationsincluded]; otherwise, <c>false</c>.
        /// </value>
        public bool ModificationsIncluded { get; internal set; }

        /// <summary>
        /// Gets the notifications.
        /// </summary>
        /// <value>
        /// The notifications.
        /// </value>
        public IList<MessageInfo> Notifications { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the package which is about to be installed will override the active project.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the package will override the active project; otherwise <c>false</c>.
        /// </value>
        public bool PackageWillOverrideActiveProject { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the package which is about to be installed will override the existing project.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the package will override the existing project; otherwise <c>false</c>.
        /// </value>
        public bool PackageWillOverrideExistingProject { get; internal set; }

        /// <summary>
        /// Gets the post actions.
        /// </summary>
        /// <value>
        /// The post actions.
        /// </value>
        public List<PostAction> PostActions { get; }

        /// <summary>
        /// Gets the pre actions.
        /// </summary>
        /// <value>
        /// The pre actions.
        /// </value>
        public List<InstallAction> PreActions { get; }

        /// <summary>
        /// Gets a string-representation of the current project info.
        /// </summary>
        /// <value>
        /// The string-representation of the current project info. Or an empty string when not set.
        /// </value>
        public virtual string ProjectInfoDescription
        {
            // Returns an empty string until SetProjectInfo has stored a value, and again if it
            // stores null.
            get { return this.projectInfo != null ? this.projectInfo.ToString() : string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether reboot was requested before activation.
        /// </summary>
        public bool RebootRequestedBeforeActivation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether reboot was requested after activation.
        /// </summary>
        public bool RebootRequestedAfterActivation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a reconfiguration was requested.
        /// </summary>
        public bool ReconfigRequested { get; private set; }

        /// <summary>
        /// Gets a value indicating whether merging of SmartHmi configuration files was requested.
        /// </summary>
        public bool MergeSmartHmiConfigFilesRequested { get; private set; }

        /// <summary>
        /// Gets a value indicating whether reinit was requested.
        /// </summary>
        public bool ReinitRequested
        {
            get { return this.reinitState.ReinitRequested; }
        }

        /// <summary>
        /// Gets the reinitializations.
        /// </summary>
        /// <value>
        /// The reinitializations.
        /// </value>
        public Reinits Reinitializations
        {
            // Recomputed on every read from the currently pending requests.
            get { return this.reinitState.Calculate(); }
        }

        /// <summary>
        /// Gets the source path.
        /// </summary>
        /// <value>
        /// The source path.
        /// </value>
        public string SourcePath { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether program needs to be stopped.
        /// </summary>
        public bool StopProgram { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether installation needs user permission to continue.
        /// </summary>
        /// <value>
        ///   <c>true</c> if user permission is requested; otherwise, <c>false</c>.
        /// </value>
        public bool UserPermissionRequested { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the krc is installed.
        /// </summary>
        public bool IsInitalState { get; private set; }

        /// <summary>
        /// Gets the file in the specified <paramref name="elementInfo" />.
        /// If the package element is a <see cref="FileElementInfo"/> and points to a reserved file container (currently "System"), the internally stored path from the <see cref="FileElementInfo"/> for a system file
        /// will be used as a physical path.
        /// </summary>
        /// <param name="elementInfo">The element info.</param>
        /// <returns>The file.</returns>
        public FileInfo GetFile(PackageElementInfo elementInfo)
        {
            if (elementInfo == null)
            {
                throw new ArgumentNullException("elementInfo");
            }

            // A null or empty container name means the element is uninitialised. Checking it first
            // prevents looking up a container with no name.
            if (string.IsNullOrEmpty(elementInfo.FileContainerName))
            {
                throw new InvalidOperationException("PackageElementInfo isn't initialized!");
            }

            var fileElementInfo = elementInfo as FileElementInfo;
            // Only FileElementInfo instances in the "System" container, matched
            // case-insensitively, bypass the container lookup and use their stored path directly.
            // Other element types with that name go through GetFileContainer.
            if (fileElementInfo != null && elementInfo.FileContainerName.Equals("System", StringComparison.InvariantCultureIgnoreCase))
            {
                return new FileInfo(fileElementInfo.SourceFilePath);
            }

            var fileContainer = this.GetFileContainer(elementInfo.FileContainerName);
            if (fileContainer == null)
            {
                throw new InvalidOperationException("The filecontainer {0} can not be found!".FormatInvariant(elementInfo.FileContainerName));
            }

            // The element index selects the file inside the container, and SourcePath is passed as
            // the base location.
            return fileContainer.GetFile(elementInfo.ElementIndex, this.SourcePath);
        }

        /// <summary>
        /// Gets a reference to the new project with deployed files.
        /// </summary>
        /// <typeparam name="TProject">Project type.</typeparam>
        /// <returns>The current project info.</returns>
        public TProject GetProjectInfo<TProject>() where TProject : class
        {
            // Requires an exact type match with T. A base type or interface of T is rejected, even
            // though the cast would succeed.
            if (typeof(TProject) != typeof(T))
            {
                throw new InvalidOperationException("Type {0} does not match type {1}.".FormatInvariant(typeof(TProject).Name, typeof(T).Name));
            }

            // Returns null while no project info has been set.
            return this.projectInfo as TProject;
        }

        /// <summary>
        /// Determines whether the given project info equals <see cref="ProjectInfoDescription" />.
        /// </summary>
        /// <param name="info">The project info.</param>
        /// <returns>
        ///   <c>true</c> if the given project info equals <see cref="ProjectInfoDescription" />.
        /// </returns>
        /// <exception cref="InvalidOperationException">If the <paramref name="info" /> isn't <c>null</c> or dervied from <see cref="T" />.</exception>
        public bool IsProjectInfoEqual(object info)
        {
            // Also accepts objects implementing an interface named like T. The lookup is by simple
            // name, so it compares names rather than identity. A null info throws
            // NullReferenceException here, not InvalidOperationException.
            if (info.GetType() == typeof(T) || info.GetType().GetInterface(typeof(T).Name) != null)
            {
                // Compares with the stored project info using the equality of info. When no
                // project info is set this compares against null.
                return info.Equals(this.projectInfo);
            }

            throw new InvalidOperationException("Type {0} does not match type {1}.".FormatInvariant(info.GetType().Name, typeof(T).Name));
        }

        /// <summary>
        /// Removes the reinit request.
        /// </summary>
        /// <param name="reinits">The reinits.</param>
        public void RemoveReinitRequest(Reinits reinits)
        {
            this.reinitState.RemoveReinit(reinits);
        }

        /// <summary>
        /// Sets the reboot requested before activation.
        /// </summary>
        public void SetRebootBeforeActivationRequested()
        {
            // These request flags can only be set. Nothing in this class clears them once they are
            // set.
            this.RebootRequestedBeforeActivation = true;
        }

        /// <summary>
        /// Sets the reboot after activation requested.
        /// </summary>
        public void SetRebootAfterActivationRequested()
        {
            this.RebootRequestedAfterActivation = true;
        }

        /// <summary>
        /// Sets the reconfig requested.
        /// </summary>
        public void SetReconfigRequested()
        {
            this.ReconfigRequested = true;
        }

        /// <summary>
        /// Sets the merging of SmartHmi configuration files requested.
        /// </summary>
        public void SetMergeSmartHmiConfigFilesRequested()
        {
            this.MergeSmartHmiConfigFilesRequested = true;
        }

        /// <summary>
        /// Sets the reinit request for a specific level or aspect.
        /// </summary>
        /// <param name="reinits">The reinits requested.</param>
        public void SetReinitRequest(Reinits reinits)
        {
            this.reinitState.AddReinit(reinits);
        }

        /// <summary>
        /// Sets the flag to stop the running program.
        /// </summary>
        public void SetStopProgram()
        {
            this.StopProgram = true;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the device controller.
        /// </summary>
        /// <returns>The device controller.</returns>
        public abstract IDeviceController GetDeviceController();

        /// <summary>
        /// Gets the file container using a name
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The FileContainer</returns>
        public abstract IFileContainer GetFileContainer(string name);

        /// <summary>
        /// Sets the project info.
        /// </summary>
        /// <param name="info">The info.</param>
        internal void SetProjectInfo(T info)
        {
            this.projectInfo = info;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// Hold information about requests for reinit's.
        /// </summary>
        private class ReinitState
        {
            /// <summary>
            /// Collection of all reinit calls.
            /// </summary>
            private readonly Dictionary<Reinits, int> calledResigns = new Dictionary<Reinits, int>();

            /// <summary>
            /// Gets a value indicating whether a reinit of any kind was requested.
            /// </summary>
            /// <value>
            /// <c>true</c> if a reinit was requested; otherwise, <c>false</c>.
            /// </value>
            internal bool ReinitRequested
            {
                // Any key present means some reinit is pending. Keys are removed when their count
                // reaches zero, so this stays accurate.
                get { return this.calledResigns.Count != 0; }
            }

            /// <summary>
            /// Adds the specified reinit.
            /// </summary>
            /// <param name="reinits">The reinits.</param>
            internal void AddReinit(Reinits reinits)
            {
                // Reference counting per flag value. Two AddReinit calls with the same value need
                // two RemoveReinit calls before that value disappears.
                if (!this.calledResigns.ContainsKey(reinits))
                {
                    this.calledResigns.Add(reinits, 1);
                }
                else
                {
                    this.calledResigns[reinits]++;
                }
            }

            /// <summary>
            /// Calculates all reinit requests into one .
            /// </summary>
            /// <returns>
            /// Flags containing all necessary reinits.
            /// </returns>
            internal Reinits Calculate()
            {
                // ORs all pending flag values together. With no requests the result is
                // Reinits.None.
                return this.calledResigns.Keys.Aggregate(Reinits.None, (current, reinits) => current | reinits);
            }

            /// <summary>
            /// Removes the specified reinit.
            /// </summary>
            /// <param name="reinits">The reinits.</param>
            internal void RemoveReinit(Reinits reinits)
            {
                // Removing a value that was never added, or was already fully removed, is ignored.
                // The count never goes below zero.
                if (this.calledResigns.ContainsKey(reinits))
                {
                    this.calledResigns[reinits]--;
                    if (this.calledResigns[reinits] == 0)
                    {
                        this.calledResigns.Remove(reinits);
                    }
                }
            }
        }
    }
}
