namespace BelneVel.Interfaces.ImportExportWizard
{
    /// <summary>
    /// Application state a filter requires before it can start. Unknown is the default value.
    /// </summary>
    public enum ImportExportPrecondition
    {
        /// <summary>
        /// Precondition not determined.
        /// </summary>
        Unknown,

        /// <summary>
        /// No precondition.
        /// </summary>
        None,
        
        /// <summary>
        /// A project is currently open.
        /// </summary>
        ProjectOpen,

        /// <summary>
        /// A project is currently not opened.
        /// </summary>
        ProjectClosed,

        /// <summary>
        /// A device controller must be set active.
        /// </summary>
        DeviceControllerSetActive,

        /// <summary>
        /// Name the network capture filter (064) uses: the I/O controller, a device controller, must be set active.
        /// </summary>
        IoController = DeviceControllerSetActive,

        /// <summary>
        /// No device controller must be set active.
        /// </summary>
        NoActiveDeviceController,

        /// <summary>
        /// A device controller must be set active and a kinematic machine must be available.
        /// </summary>
        DeviceControllerSetActiveAndKinematicMachineAvailable,
        
        /// <summary>
        /// A project is open and its firmware version is valid.
        /// </summary>
        ProjectOpenWithValidFirmwareVersion,

        /// <summary>
        /// There is at least one device controller but no is active.
        /// </summary>
        HasDeviceControllerAndIsNotActive,

        /// <summary>
        /// There must be at least one device controller in the project.
        /// </summary>
        HasAtLeastOneDeviceController,

        /// <summary>
        /// The filter can start.
        /// </summary>
        Ok,

        /// <summary>
        /// The project holds no device controller the filter can work on.
        /// </summary>
        NoControllerFound,

        /// <summary>
        /// A safety configuration is already present.
        /// </summary>
        SafetyPresent,

        Project,

        Application,

        ControllerImportIntoProject,

        ControllerImportIntoCatalog,

        /// <summary>
        /// The filter is offered on the start page of the wizard; no precondition of its own.
        /// </summary>
        StartPage,

        /// <summary>
        /// The filter creates something new (e.g. a RoboTeam project); no precondition of its own.
        /// </summary>
        New,

        InstalledAdagc,

        // The trace analysis (016): import and export without a project; the wizard leaves it to the filter.
        Offline,

        // Names used by the import/export wizard (BelneVel.ImportExportWizard).

        ActiveDeviceControllerSet = DeviceControllerSetActive,

        ActiveDeviceControllerSetAndKinemaricsMachineAvailable = DeviceControllerSetActiveAndKinematicMachineAvailable,

        ProjectHasDeviceControllerAndIsActiveDeviceControllerNotSet = HasDeviceControllerAndIsNotActive,

        /// <summary>
        /// A project is open and no device controller is active.
        /// </summary>
        ProjectOpenOrActiveDeviceControllerSet = NoActiveDeviceController,

        /// <summary>
        /// The project's cell is needed: a project is open.
        /// </summary>
        Cell = ProjectOpen,

        // Name used by the kinematics export (159).
        CellIsRequired = ProjectOpen,

        // Flags a filter combines with | to name the cases it handles; the wizard leaves a
        // combination to the filter's own checks.

        /// <summary>
        /// A package (project) is open and no workspace is active.
        /// </summary>
        PackageOpenedWithoutActiveWorkspace = 1 << 8,

        /// <summary>
        /// No package (project) is open and no workspace is active.
        /// </summary>
        PackageNotOpenedWithoutActiveWorkspace = 1 << 9,

        // Conditions of the signal connection filters (101); a filter checks them itself.

        /// <summary>The filter needs no I/O devices (symbol tables).</summary>
        IoDevicesNotRequired = 1 << 10,

        /// <summary>The project holds at least one device controller.</summary>
        AtLeastOneDeviceController = 1 << 11,

        /// <summary>The project is not read-only.</summary>
        ProjectNotReadOnly = 1 << 12,

        /// <summary>The user may modify the project.</summary>
        PermissionToModify = 1 << 13,

        /// <summary>The filter works without the project (device description files).</summary>
        OfflineSerializer = 1 << 14,

        /// <summary>No device is selected when importing; the filter asks for the controller.</summary>
        NoDeviceSelectedWhenImporting = 1 << 15,

        /// <summary>A folder is selected (Simatic Manager export).</summary>
        FolderSelected = 1 << 16,

        /// <summary>The complete object store of the project is loaded.</summary>
        CompleteObjectStore = 1 << 17,

        /// <summary>A communication project (PROFINET) is open.</summary>
        CommunicationProject = 1 << 18
    }
}
