/*
 * Carries the capability flags from before and after a change, as reported by the
 * CapabilitiesChanged event of IKrlController. Both values can combine several
 * ControllerCapability bits.
 */
using System;

namespace BelneVel.KrlController.Core
{
    public class ControllerCapabilitiesChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Previous comes first and current second. Both properties are get-only, so the pair
        /// cannot change once the event is raised.
        /// </summary>
        public ControllerCapabilitiesChangedEventArgs(
            ControllerCapability previousCapability,
            ControllerCapability currentCapability)
        {
            this.CurrentCapability = currentCapability;
            this.PreviousCapability = previousCapability;
        }

        #endregion

        #region Public Properties

        public ControllerCapability CurrentCapability { get; }

        public ControllerCapability PreviousCapability { get; }

        #endregion
    }
}
