/*
 * Builds or wraps a control block request that holds the AR UUID at offset 8, the session key at
 * 24 and the command at 28.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class BlockRequest : PnioBlock
    {
        public Guid Aruuid => Bytes.ReadUuid(8);

        public ushort SessionKey => Bytes.ReadUshort(24);

        public ControlCommand Command => (ControlCommand) Bytes.ReadUshort(28);

        internal BlockRequest(PnioBlockType blockType, Guid aruuid, ControlCommand command) : base(
            blockType, 28)
        {
            var index = 8;
            Bytes.WriteUuid(ref index, aruuid);
            Bytes.WriteUshort(ref index, 1);
            // Bytes 26 and 27 are skipped and keep whatever the base constructor left there.
            index += 2;
            Bytes.WriteUshort(ref index, (ushort) command);
        }

        internal BlockRequest(byte[] data) : base(data)
        {
        }
    }
}
