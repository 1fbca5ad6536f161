using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    /// <summary>
    /// Argument class of event to detect update of options on controller, 
    /// this can be cancelled.
    /// </summary>
    public sealed class OptionsUpdatingCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// The pairs are stored as given without being enumerated, so a lazy sequence is evaluated
        /// each time a handler reads it.
        /// </summary>
        public OptionsUpdatingCancelEventArgs(
            IEnumerable<UpdatingOptionPair> updatingOptionPairs,
            IDeviceController deviceController)
        {
            // Setting Cancel, inherited from CancelEventArgs, lets a handler ask for the whole
            // batch of updates to be cancelled.
            UpdatingOptionPairs = updatingOptionPairs;
            DeviceController = deviceController;
        }

        public IEnumerable<UpdatingOptionPair> UpdatingOptionPairs { get; private set; }

        public IDeviceController DeviceController { get; private set; }
    }
}
