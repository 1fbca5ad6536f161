/*
 * Ushort AR type codes with sparse values: 1, 6, 0x10 and 0x20.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioArType : ushort
    {
        IocArSingle = 0x0001,
        IosArSingle = 0x0006,
        IocArSingleIrt = 0x0010,
        IocArSr = 0x0020
    }
}
