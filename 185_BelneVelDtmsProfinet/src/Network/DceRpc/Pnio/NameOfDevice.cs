/*
 * Byte code: zero uses the port name alone, and one adds the station name.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum NameOfDevice : byte
    {
        NameOfPort = 0,
        NameOfPortPlusNameOfStation = 1
    }
}
