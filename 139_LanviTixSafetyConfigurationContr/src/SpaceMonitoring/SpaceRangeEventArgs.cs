using JetBrains.Annotations;
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
    /// <summary>
    /// Event args for space range validation events.
    /// </summary>
    public class SpaceRangeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SpaceRangeEventArgs"/>.
        /// </summary>
        /// <param name="spaceNumber">The number of the concerned space.</param>
        /// <param name="controllerId">The id of the controller to which the space is connected.</param>
        public SpaceRangeEventArgs(uint spaceNumber, string controllerId)
        {
            SpaceNumber = spaceNumber;
            ControllerId = controllerId;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SpaceRangeEventArgs"/>.
        /// </summary>
        /// <param name="spaceNumber">The number of the concerned space.</param>
        /// <param name="controllerId">The id of the controller to which the space is connected.</param>
        /// <param name="validationInfo">The validation information for the space range.</param>
        public SpaceRangeEventArgs(uint spaceNumber, string controllerId,
            ISpaceRangeValidationInfo validationInfo) : this(spaceNumber, controllerId)
        {
            // Left null when the two-argument constructor is used.
            ValidationInfo = validationInfo;
        }

        /// <summary>
        /// Gets the id of the controller to which the space belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the number of the space.
        /// </summary>
        public uint SpaceNumber { get; }

        /// <summary>
        /// Gets the validation information for the space range.
        /// </summary>
        [CanBeNull]
        public ISpaceRangeValidationInfo ValidationInfo { get; }
    }
}
