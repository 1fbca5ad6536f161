/*
 * Byte code for the floating-point format; IEEE, zero, is the only named value.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public enum DceRpcFloatDataRepresentation : byte
    {
        IEEE = 0,
    }

}
