/*
 * Event data for several options updated at once on one controller, each update given as a pair of
 * old and current description.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    /// <summary>
    /// Argument class of event to detect update of options on controller.
    /// </summary>
    public sealed class OptionsUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// The sequence is stored as given and not copied; if the caller passes a deferred query,
        /// it runs again each time a handler enumerates it.
        /// </summary>
        public OptionsUpdatedEventArgs(
            IEnumerable<UpdatedOptionPair> updatedOptionPairs,
            IDeviceController deviceController)
        {
            UpdatedOptionPairs = updatedOptionPairs;
            DeviceController = deviceController;
        }

        public IEnumerable<UpdatedOptionPair> UpdatedOptionPairs { get; private set; }

        public IDeviceController DeviceController { get; private set; }
    }
}
