/*
 * Event data for a braking-before-restricted-areas change on one controller; the get-only
 * properties are assigned in a constructor.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.BrakingBefore
{
    public class BrakeBeforeRestrictedAreasEventArgs : EventArgs
    {
        public BrakeBeforeRestrictedAreasEventArgs(string controllerId)
        {
            ControllerId = controllerId;
        }

        public BrakeBeforeRestrictedAreasEventArgs(string controllerId, IBrakeBeforeRestrictedAreasValidationInfo validationInfo)
        {
            ControllerId = controllerId;
            ValidationInfo = validationInfo;
        }

        public string ControllerId { get; }
        
        /// <summary>
        /// Null after the one-argument constructor, which assigns only ControllerId.
        /// </summary>
        public IBrakeBeforeRestrictedAreasValidationInfo ValidationInfo { get; }
    }
}
