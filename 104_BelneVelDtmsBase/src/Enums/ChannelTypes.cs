namespace BelneVel.Dtms.Base.Enums
{
    public enum ChannelTypes
    {
        /// <summary>
        /// Unknown is 0, so an unset value reads as Unknown.
        /// </summary>
        Unknown = 0,
        Required = 1,
        Supported = 2,
        IoChannel = 3,
        /// <summary>
        /// The device hangs on a parent's channel (a required protocol).
        /// </summary>
        Channel = Required,
        /// <summary>
        /// The device offers a channel point for further devices (a supported protocol).
        /// </summary>
        ChannelPoint = Supported,
        /// <summary>
        /// The bus master offers the bus (a supported protocol).
        /// </summary>
        Master = Supported,
    }
}
