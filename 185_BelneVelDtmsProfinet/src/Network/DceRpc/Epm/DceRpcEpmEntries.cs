/*
 * Holds one entry group from a lookup reply: the max count and offset as read, and the parsed
 * entries. ActCount is the array's length. ByteLength is the 12-byte group header plus each
 * entry's size, so entries of 60 and 64 bytes give 136; the response parser steps past a group by
 * that value.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmEntries
    {
        #region Construction, Initialization

        internal DceRpcEpmEntries(
            uint maxCount,
            uint offset,
            DceRpcEpmEntry[] entry)
        {
            this.MaxCount = maxCount;
            this.Offset = offset;
            this.Entry = entry;
        }

        #endregion

        #region Properties

        public uint MaxCount { get; set;}
        public uint Offset { get; set; }
        public DceRpcEpmEntry[] Entry { get; set;}
        public uint ActCount => (uint)Entry.Length;

        public int ByteLength
        {
            get {
                int length = 12;
                foreach (var e in Entry)
                {
                    length = length + e.ByteLength;
                }
                return length;
            }
        }

        #endregion
    }
}
