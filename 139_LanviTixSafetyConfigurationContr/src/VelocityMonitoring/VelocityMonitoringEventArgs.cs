/*
 * Event args for axis and cartesian velocity monitoring events. Each carries a controller id and
 * optional validation info, which stays null when the one-argument constructor is used.
 */
using JetBrains.Annotations;
using System;

namespace LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring
{
    public class AxisVelocityEventArgs : EventArgs
    {
        public AxisVelocityEventArgs(string controllerId)
        {
            ControllerId = controllerId;
        }

        /// <summary>
        /// Chains to the controller-id constructor before setting the validation info.
        /// </summary>
        public AxisVelocityEventArgs(string controllerId, IAxisVelocityValidationInfo validationInfo) : this(controllerId)
        {
            ValidationInfo = validationInfo;
        }

        public string ControllerId { get; }

        [CanBeNull]
        public IAxisVelocityValidationInfo ValidationInfo { get; }
    }

    public class CartesianVelocityEventArgs : EventArgs
    {
        public CartesianVelocityEventArgs(string controllerId)
        {
            ControllerId = controllerId;
        }

        /// <summary>
        /// Chains the same way as the axis variant; ValidationInfo is null only when the
        /// one-argument constructor is used or null is passed.
        /// </summary>
        public CartesianVelocityEventArgs(string controllerId, ICartesianVelocityValidationInfo validationInfo) : this(controllerId)
        {
            ValidationInfo = validationInfo;
        }

        public string ControllerId { get; }

        [CanBeNull]
        public ICartesianVelocityValidationInfo ValidationInfo { get; }
    }
}
