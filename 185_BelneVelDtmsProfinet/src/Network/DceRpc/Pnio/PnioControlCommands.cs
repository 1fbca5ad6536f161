/*
 * Single-bit ushort control flags that combine with OR; for example ApplicationReady | Release is
 * 0x06. The values match ControlCommand member for member.
 */
using System;
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    [Flags]
    public enum PnioControlCommands : ushort
    {
        ParameterEnd = 0x01,
        ApplicationReady = 0x02,
        Release = 0x04,
        Done = 0x08,
        ReadyForCompanion = 0x10,
        ReadyForRTClass3 = 0x20
    }
}
