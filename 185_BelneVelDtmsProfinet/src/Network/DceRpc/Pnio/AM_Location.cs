namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>1 block with AM_Location</summary>
    public class AM_Location : IAmLocationTwelveLevel
    {
        /// <summary>
        /// 1 block with AM_Location
        /// </summary>
        internal AM_Location(byte[] streamInfo)
        {

        }

        /// <inheritdoc />
        public ushort Level1 { get; }
        /// <inheritdoc />
        public ushort Level10 { get; }
        /// <inheritdoc />
        public ushort Level11 { get; }
        /// <inheritdoc />
        public ushort Level2 { get; }
        /// <inheritdoc />
        public ushort Level3 { get; }
        /// <inheritdoc />
        public ushort Level4 { get; }
        /// <inheritdoc />
        public ushort Level5 { get; }
        /// <inheritdoc />
        public ushort Level6 { get; }
        /// <inheritdoc />
        public ushort Level7 { get; }
        /// <inheritdoc />
        public ushort Level8 { get; }
        /// <inheritdoc />
        public ushort Level9 { get; }
        /// <summary>
        /// Gets the structure of the information
        /// </summary>
        public LocationStructure Structure { get; }
    }
}
