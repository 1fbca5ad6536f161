namespace BelneVel.AtomsServices.Commands
{
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;

    /// <summary>
    ///     This class is to delete a device controller with its children.
    /// </summary>
    public class DeleteDeviceControllerCommand : CommandBase, IDeleteDeviceControllerCommand
    {
        /// <summary>
        ///     member variable of the project monitoring for performance reasons
        /// </summary>
        private IProjectMonitoring projectMonitoring;

        /// <summary>
        ///     Initializes a new instance of the DeleteDeviceControllerCommand class.
        /// </summary>
        /// <param name="objectStore">The object store that is the context for the command.</param>
        /// <param name="projectMonitoring">the project monitoring</param>
        public DeleteDeviceControllerCommand(IObjectStore objectStore, IProjectMonitoring projectMonitoring)
            : this(objectStore)
        {
            // A monitoring passed here is used as is; otherwise it is fetched lazily from the
            // object store.
            this.projectMonitoring = projectMonitoring;
        }

        /// <summary>
        ///     Initializes a new instance of the DeleteDeviceControllerCommand class.
        /// </summary>
        /// <param name="objectStore">The object store that is the context for the command.</param>
        public DeleteDeviceControllerCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets or sets the archive folder.
        /// </summary>
        public IArchiveFolder ArchiveFolder { get; set; }

        /// <summary>
        ///     Gets the command name. The command name may consist of ASCII characters, numbers and
        ///     underscores and has to start with a letter or underscore.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "BelneVel.DeleteDeviceControllerCommand";
            }
        }

        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// gets the project monitoring
        /// </summary>
        protected IProjectMonitoring ProjectMonitoring => this.projectMonitoring
                                                    ?? (this.projectMonitoring = ObjectStore.GetService<IProjectMonitoring>());

        /// <summary>
        ///     Executes this command.
        /// </summary>
        /// <param name="deviceController">The device controller to delete</param>
        public void Execute(IDeviceController deviceController)
        {
            this.DeviceController = deviceController;
            // The object store is taken as archive folder; the result is null when the store is
            // not an IArchiveFolder.
            this.ArchiveFolder = this.ObjectStore as IArchiveFolder;

            this.Execute();
        }

        /// <summary>
        ///     Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            if (this.ArchiveFolder == null)
                this.ArchiveFolder = this.ObjectStore as IArchiveFolder;

            // before the device controller is deleted, the tools have to cleared
            GetRepositoryForToolCommand.ClearControllerData(this.ArchiveFolder, this.DeviceController);

            // The controller's own link to its master is removed first, then each slave's link to
            // this controller.
            if (this.DeviceController.SafetyMaster != null)
            {
                this.RemoveSafetyMaster(this.DeviceController);
            }

            if (this.DeviceController.SafetySlaves != null)
            {
                // remove safety master reference every time because only new slaves will be added again
                foreach (var safetySlave in this.DeviceController.SafetySlaves)
                {
                    this.RemoveSafetyMaster(safetySlave);
                }
            }

            // The parent cell is read before removal, because it is needed for team references and
            // for the removed event.
            var parentCell = this.DeviceController.Parent as ICell;
            // Devices of a current controller are kept and only their team references are cleared;
            // devices of an outdated controller are removed.
            if (!this.DeviceController.IsOutOfDate)
            {
                foreach (var device in this.DeviceController.ActiveDevices)
                {
                    if (device is IKinematicMachine)
                    {
                        var kinematicMachine = device as IKinematicMachine;

                        // Team references are only cleared when the controller sits directly in a
                        // cell.
                        if (parentCell != null)
                        {
                            var command = new RemoveRoboTeamReferencesCommand(this.ObjectStore)
                                              {
                                                  Cell = parentCell,
                                                  Machine = kinematicMachine
                                              };
                            command.Execute();
                        }
                    }
                }
            }
            else
            {
                if (this.DeviceController.ActiveDevices != null)
                {
                    foreach (var device in this.DeviceController.ActiveDevices)
                    {
                        device.Remove();
                    }
                }
            }

            // Semaphore references are removed while the controller still exists.
            var removeSemaphoreReferencesCommand = new RemoveSemaphoreReferencesCommand(this.ObjectStore) { DeviceController = this.DeviceController };
            removeSemaphoreReferencesCommand.Execute();

            this.DeviceController.Remove();

            // The event is raised after removal with the cell read before it; with no monitoring
            // nothing is raised.
            this.RaiseEventDeviceControllerRemoved(parentCell);
        }

        /// <summary>
        /// Raises the event Device controller removed.
        /// </summary>
        /// <param name="cell">the parent cell of the removed controller</param>
        private void RaiseEventDeviceControllerRemoved(ICell cell)
        {
            this.ProjectMonitoring?.RaiseDeviceControllerRemoved(this, new DeviceControllerRemovedEventArgs(cell, this.DeviceController));
        }

        /// <summary>
        /// remove safety master
        /// </summary>
        /// <param name="slave">device controller slave</param>
        private void RemoveSafetyMaster(IDeviceController slave)
        {
            var removeSafetyMasterCommand = new RemoveSafetyMasterCommand(this.ObjectStore)
                                                {
                                                    Master = slave.SafetyMaster,
                                                    Slave = slave
                                                };
            removeSafetyMasterCommand.Execute();
        }
    }
}
