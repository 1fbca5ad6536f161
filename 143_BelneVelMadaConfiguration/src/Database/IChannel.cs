using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    ///     Describes a channel on a field bus device.
    /// </summary>
    public interface IChannel
    {
        #region Properties

        /// <summary>
        ///     Variables of the channel with offsets.
        /// </summary>
        IList<IChannelVariable> ChannelVariables { get; }

        /// <summary>
        ///     The channel type, this is used to get interface for connections.
        /// </summary>
        IChannelType Type { get; }

        /// <summary>
        ///     What kind of IO is the channel.
        /// </summary>
        ChannelIoType IoType { get; }
        #endregion
    }
}
