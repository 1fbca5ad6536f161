namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// In MediaRedundancyManagerParameters
    /// </summary>
    public enum MRP_DomainUUIDCheckType
    {
        Off = 0,
        On = 1
    }
}
