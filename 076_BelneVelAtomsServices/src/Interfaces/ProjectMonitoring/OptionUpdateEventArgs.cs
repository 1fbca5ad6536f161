/*
 * Event data for an option replaced on a device controller, holding the option before and after
 * the change and the controller; unlike the cancelable variant it has no Cancel flag.
 */
using System;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    /// <summary>
    /// Argument class of event to detect update of an option on a controller.
    /// </summary>
    public sealed class OptionUpdateEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// The order is old, then new, then controller; both options share one type, so swapping
        /// the first two arguments compiles and silently reverses the change.
        /// </summary>
        public OptionUpdateEventArgs(
            IOptionDescription oldOptionDescription, 
            IOptionDescription newOptionDescription, 
            IDeviceController deviceController)
        {
            OldOptionDescription = oldOptionDescription;
            NewOptionDescription = newOptionDescription;
            DeviceController = deviceController;
        }

        #endregion


        public IOptionDescription OldOptionDescription { get; private set; }

        public IOptionDescription NewOptionDescription { get; private set; }

        public IDeviceController DeviceController { get; private set; }
    }
}
