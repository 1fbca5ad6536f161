using System;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{


    /// <summary>
    /// Argument class of event to detect deletion of an option on the controller 
    /// </summary>
    public sealed class OptionDeletedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Neither argument is checked for null.
        /// </summary>
        public OptionDeletedEventArgs(
            IOptionDescription deletedOptionDescription,
            IDeviceController deviceController)
        {
            DeletedOptionDescription = deletedOptionDescription;
            DeviceController = deviceController;
        }

        #endregion


        public IOptionDescription DeletedOptionDescription { get; private set; }
        public IDeviceController DeviceController { get; private set; }

    }
}
