/*
 * Ushort sub-codes 32768 to 32771, which is 0x8000 to 0x8003, with one member for each kind of
 * interface conflict.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum MultipleInterfaceMismatchErrorType : ushort
    {
        StandardGatewayMismatch = 32768,
        NameOfStationNotUnambiguous = 32769,
        IpAddressNotUnambiguous = 32770,
        ConflictMultipleInterfaceMode = 32771
    }
}
