using System.ComponentModel;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    /// <summary>
    /// Argument class of event to detect update of an option on a controller.
    /// This can be cancelled.
    /// </summary>
    public sealed class OptionUpdateCancelEventArgs : CancelEventArgs
    {
        #region Constructors

        /// <summary>
        /// Argument constructor
        /// </summary>
        /// <param name="currentOptionDescription">The current option.</param>
        /// <param name="newOptionDescription">The incoming, new option.</param>
        /// <param name="deviceController">Device Controller</param>
        public OptionUpdateCancelEventArgs(
            IOptionDescription currentOptionDescription, 
            IOptionDescription newOptionDescription, 
            IDeviceController deviceController)
        {
            // Setting Cancel lets a handler ask that the change from the current to the new option
            // not happen; the arguments are stored unchecked.
            DeviceController = deviceController;
            CurrentOptionDescription = currentOptionDescription;
            NewOptionDescription = newOptionDescription;
        }

        #endregion

        public IDeviceController DeviceController { get; private set; }

        public IOptionDescription CurrentOptionDescription { get; private set; }

        public IOptionDescription NewOptionDescription { get; private set; }
    }
}
