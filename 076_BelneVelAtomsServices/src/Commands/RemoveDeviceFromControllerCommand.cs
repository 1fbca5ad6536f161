namespace BelneVel.AtomsServices.Commands
{
    using System;
    using Syritia.ObjectStore;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// Command for removing a device from the controller it is connected to.
    /// </summary>
    public class RemoveDeviceFromControllerCommand : CommandBase, IRemoveDeviceFromControllerCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDeviceFromControllerCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public RemoveDeviceFromControllerCommand(IObjectStore objectStore)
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
                return "BelneVel.RemoveDeviceFromControllerCommand";
            }
        }

        /// <summary>
        /// Gets or sets the device which will be removed.
        /// </summary>
        /// <value>
        /// The device which will be removed.
        /// </value>
        public IActiveDevice Device { get; set; }

        #region IRemoveDeviceFromControllerCommand Members

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="device">The device which will be removed.</param>
        public void Execute(IActiveDevice device)
        {
            // Stores the device in Device before running, so it stays set after the call.
            this.Device = device;
            this.Execute();
        }

        #endregion

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <exception cref="System.ArgumentException">Device not set</exception>
        protected override void DoExecute()
        {
            // Device must be set, and this is checked before the controller is looked at.
            if (this.Device == null)
            {
                throw new ArgumentException("Device not set");
            }

            // A device without a controller is treated as already detached, so the command ends
            // without changes.
            if (this.Device.Controller == null)
            {
                return;
            }

            this.Device.Controller.ActiveDevices.Remove(this.Device);
        }
    }
}
