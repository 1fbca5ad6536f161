/*
 * Int-backed alarm CR type with one member, AlarmCr, equal to 1.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioAlarmCrType : int
    {
        AlarmCr = 0x0001
    }
}
