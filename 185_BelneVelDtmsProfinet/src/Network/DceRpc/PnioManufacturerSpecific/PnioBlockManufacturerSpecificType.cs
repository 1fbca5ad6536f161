namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioManufacturerSpecific
{
    /// <summary>
    /// Defines the block types for processing  the DCE/RPC request function parameter. It describes the meaning of the related data block
    /// Manufacturer specific construction!!!
    /// </summary>
    [System.Flags]
    public enum PnioBlockManufacturerSpecificType : ushort
    {
        /// <summary>
        /// These values overlap standard block types, such as 0x0013 RealIdentificationData, so
        /// they must be read apart from PnioBlockType.
        /// </summary>
        RecordInputTurckSpecific =  0x0013,
        RecordOutputTurckSpecific = 0x0017
    }
}
