/*
 * Int codes 0 to 2 for the domain UUID kind: default, optional and reserved.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// In MediaRedundancyManagerParameters
    /// </summary>
    public enum MRP_DomainUUIDType
    {
        DefaultUUID = 0,
        OptionalUUID = 1,
        ReservedUUID = 2
    }
}
