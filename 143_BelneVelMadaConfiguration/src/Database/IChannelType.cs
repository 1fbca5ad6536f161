using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    ///     A channel type, defining interfaces for groups.
    /// </summary>
    public interface IChannelType
    {
        #region Properties

        /// <summary>
        ///     The id of the channel type.
        /// </summary>
        string Id { get; }

        /// <summary>
        ///     The interfaces supported by this channel type
        /// </summary>
        IList<InterfaceDescription> Interfaces { get; }
        #endregion
    }
}
