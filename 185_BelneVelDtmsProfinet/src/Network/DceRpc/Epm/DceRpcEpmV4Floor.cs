/*
 * UUID floor for the endpoint mapper v4 interface; ReadFloor fills VersionMinor from its two-byte
 * RHS, read little-endian.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmV4Floor : DceRpcEpmUuidFloor
    {
        public override ushort RhsLength
        {
            get { return 2; }
        }

        public override Guid Uuid
        {
            get { return DceRpcDatagram.EndPointMapperV4Uuid; }
        }

        public ushort VersionMinor { get; set; }
    }
}
