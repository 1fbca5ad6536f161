/*
 * Reads an MRP interface block: the domain UUID at offset 8, the role at 24 and a domain name at
 * 26 whose leading length byte makes every later offset depend on it.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class InterfaceMrpData : PnioBlock
    {
        public Guid DomainUuid => Bytes.ReadUuid(8);

        public ushort Role => Bytes.ReadUshort(24);

        public string DomainName => Bytes.ReadString(26, false);

        public ushort Version => Bytes.ReadUshort(OffsetOfVersion);

        public PnioBlock[] Content => Parse(Bytes, OffsetOfVersion + 2);    // offset: version ushort

        private int OffsetOfVersion
        {
            get
            {
                // The length byte at 26 is read and index moves to 27, so a 5-character name puts
                // the version at 32 and Content at 34.
                var offset = 26;
                var length = Bytes.ReadByte(ref offset); //read length of DomainName
                offset = offset + length;

                return offset;   //skip string
            }
        }


        internal InterfaceMrpData(byte[] data) : base(data)
        {
        }
    }
}
