/*
 * UUID floor for network data representation v1.1. Its UUID is fixed, and ReadFloor fills
 * VersionMinor from the two-byte RHS, read little-endian.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{

    public class DceRpcEpmNetworkDataRepresentationV11Floor : DceRpcEpmUuidFloor
    {
        public override ushort RhsLength
        {
            get { return 2; }
        }

        public override Guid Uuid
        {
            get
            {
                return DceRpcDatagram.Version11NetworkDataRepresentationProtocolUuid;
            }
        }

        public ushort VersionMinor { get; set; }
    }
}
