/*
 * UUID floor that ReadFloor creates for either PNIO interface UUID, device or controller;
 * ContainsPnioFloor, and through it the broker's continuation lookup, tests for this type.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmPnioFloor : DceRpcEpmUuidFloor
    {
        public override ushort RhsLength
        {
            get { return 2; }
        }

        public override Guid Uuid
        {
            get { return DceRpcDatagram.PnioDeviceUuid; }
        }

        public ushort VersionMinor { get; set; }
    }
}
