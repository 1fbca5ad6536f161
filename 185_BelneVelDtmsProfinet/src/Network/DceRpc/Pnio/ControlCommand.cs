/*
 * Single-bit ushort control command flags that combine with OR; for example ParameterEnd | Done is
 * 0x01 | 0x08 = 0x09.
 */
using System;
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    [Flags]
    public enum ControlCommand : ushort
    {
        ParameterEnd = 0x01,
        ApplicationReady = 0x02,
        Release = 0x04,
        Done = 0x08,
        ReadyForCompanion = 0x10,
        ReadyForIrt = 0x20
    }
}
