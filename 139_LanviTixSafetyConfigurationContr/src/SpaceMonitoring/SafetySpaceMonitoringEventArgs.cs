using JetBrains.Annotations;
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
    /// <summary>
    /// Event args for cartesian space events.
    /// </summary>
    public class CartesianSpaceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="CartesianSpaceEventArgs"/>.
        /// </summary>
        /// <param name="spaceNumber">The number of the concerned space.</param>
        /// <param name="controllerId">The id of the controller to which the space is connected.</param>
        public CartesianSpaceEventArgs(uint spaceNumber, string controllerId)
        {
            SpaceNumber = spaceNumber;
            ControllerId = controllerId;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CartesianSpaceEventArgs"/>.
        /// </summary>
        /// <param name="spaceNumber">The number of the concerned space.</param>
        /// <param name="controllerId">The id of the controller to which the space is connected.</param>
        /// <param name="originValidationInfo">The validation information for the origin of the space.</param>
        public CartesianSpaceEventArgs(uint spaceNumber, string controllerId,
            ISpaceCartesianOriginValidationInfo originValidationInfo) : this(spaceNumber, controllerId)
        {
            // Only one of OriginValidationInfo and SizeValidationInfo is set, depending on which
            // constructor was used; the other stays null.
            OriginValidationInfo = originValidationInfo;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CartesianSpaceEventArgs"/>.
        /// </summary>
        /// <param name="spaceNumber">The number of the concerned space.</param>
        /// <param name="controllerId">The id of the controller to which the space is connected.</param>
        /// <param name="sizeValidationInfo">The validation information for the size of the space.</param>
        public CartesianSpaceEventArgs(uint spaceNumber, string controllerId,
            ISpaceCartesianSizeValidationInfo sizeValidationInfo) : this(spaceNumber, controllerId)
        {
            // Only one of OriginValidationInfo and SizeValidationInfo is set, depending on which
            // constructor was used; the other stays null.
            SizeValidationInfo = sizeValidationInfo;
        }

        /// <summary>
        /// Gets the id of the controller to which the space belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the validation information for the space origin.
        /// </summary>
        [CanBeNull]
        public ISpaceCartesianOriginValidationInfo OriginValidationInfo { get; }

        /// <summary>
        /// Gets the validation information for the space size.
        /// </summary>
        [CanBeNull]
        public ISpaceCartesianSizeValidationInfo SizeValidationInfo { get; }

        /// <summary>
        /// Gets the number of the space.
        /// </summary>
        public uint SpaceNumber { get; }
    }

    /// <summary>
    /// Event args for space events.
    /// </summary>
    public class SpaceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SpaceEventArgs"/>.
        /// </summary>
        /// <param name="spaceNumber">The number of the concerned space.</param>
        /// <param name="controllerId">The id of the controller to which the space is connected.</param>
        public SpaceEventArgs(uint spaceNumber, string controllerId)
        {
            SpaceNumber = spaceNumber;
            ControllerId = controllerId;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SpaceEventArgs"/>.
        /// </summary>
        /// <param name="spaceNumber">The number of the concerned space.</param>
        /// <param name="controllerId">The id of the controller to which the space is connected.</param>
        /// <param name="validationInfo">The validation information for the space.</param>
        public SpaceEventArgs(uint spaceNumber, string controllerId,
            ISpaceValidationInfo validationInfo) : this(spaceNumber, controllerId)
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
        /// Gets the validation information for the space.
        /// </summary>
        [CanBeNull]
        public ISpaceValidationInfo ValidationInfo { get; }
    }
}
