namespace BelneVel.AtomsServices.Commands
{
    using System.Linq;

    using Syritia.ObjectStore;

    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Command for removing all references to semaphores owned by a device controller.
    /// </summary>
    public class RemoveSemaphoreReferencesCommand : CommandBase, IRemoveSemaphoreReferencesCommand
    {
        private MessageLogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveSemaphoreReferencesCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public RemoveSemaphoreReferencesCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>
        /// The name of the command.
        /// </value>
        public override string CommandName
        {
            get
            {
                return "RemoveSemaphoreReferencesCommand";
            }
        }

        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        public IDeviceController DeviceController { get; set; }

        #region IRemoveSemaphoreReferencesCommand Members

        /// <summary>
        /// Executes the command removing all references to the semaphores owned by the given controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public void Execute(IDeviceController controller)
        {
            // Without a team no semaphores are reachable, so nothing is changed.
            if (controller.Team == null)
            {
                return;
            }

            foreach (ISemaphore semaphore in controller.Team.Semaphores)
            {
                this.Execute(controller, semaphore);
            }
        }

        /// <summary>
        /// Executes the command removing all references to the given semaphore.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="semaphore">The semaphore.</param>
        public void Execute(IDeviceController controller, ISemaphore semaphore)
        {
            // The master is reassigned before the controller leaves the priority list, and both
            // steps run for every semaphore passed in.
            this.ReassignSemaphoreMaster(controller, semaphore);

            if (semaphore.PriorityList.Contains(controller))
            {
                semaphore.PriorityList.Remove(controller);
            }
        }
        
        /// <summary>
        /// Gets the message logger.
        /// </summary>
        /// <value>
        /// The message logger.
        /// </value>
        public IMessageLogger MessageLogger
        {
            get
            {
                // The logger is created on first use and reused afterwards.
                return this.logger ?? (this.logger = this.logger = new MessageLogger("General", "BelneVel.AtomsServices.Resources"));
            }
        }

        #endregion

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            // DeviceController must be set before execution.
            this.Execute(this.DeviceController);
        }

        /// <summary>
        /// Reassigns the master of a semaphore if needed.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="semaphore">The semaphore.</param>
        private void ReassignSemaphoreMaster(IDeviceController controller, ISemaphore semaphore)
        {
            // Only a semaphore whose master is this controller is changed. In that case
            // controller.Team must be non-null.
            if (!controller.Equals(semaphore.Master))
            {
                return;
            }

            // The first other controller of the team becomes master. With no other controller the
            // master is set to null, "<unknown>" is logged as the new name, and the reset message
            // replaces the changed message.
            var newMasterCandidate = controller.Team.Controllers.FirstOrDefault(c => !c.Equals(controller));
            semaphore.Master = newMasterCandidate;

            string newMasterName = newMasterCandidate != null ? newMasterCandidate.DisplayName : "<unknown>";
            string messageId = newMasterCandidate != null ? "ChangedSemaphoreAutomatically" : "ResetSemaphoreAutomatically";
            this.MessageLogger.AddWarning(messageId, semaphore.DisplayName, controller.DisplayName, newMasterName);
        }
    }
}
