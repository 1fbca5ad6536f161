namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// In Slot and Subslot Identification Data
    /// </summary>
    public enum IdentInfo : ushort
    {
        /// <summary>
        /// Values 4 and above are reserved.
        /// </summary>
        OK = 0,
        Substitute = 1,
        Wrong = 2,
        NoSubmodule = 3,
        Reserved = 4
    }
}
