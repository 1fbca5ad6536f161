using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    ///     Describes a field bus device.
    /// </summary>
    public interface IFieldBusDeviceInfo
    {
        #region Properties

        /// <summary>
        ///     The available Ballast resistor packs.
        /// </summary>
        IList<BallastResistorPack> BallastResistorPacks { get; }

        /// <summary>
        ///     The channels of the device.
        /// </summary>
        IList<IChannel> Channels { get; }

        /// <summary>
        ///     The product code of the device.
        /// </summary>
        uint ProductCode { get; }

        /// <summary>
        ///     The vendor id of the device.
        /// </summary>
        uint VendorId { get; }
        #endregion
    }
}
