/*
 * Reads the entry count at offset 6 and decodes entries starting at offset 8 into Entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class IdentificationAndMaintenance5 : PnioBlock
    {
        internal IdentificationAndMaintenance5(byte[] data) : base(data)
        {
            Entries = new List<PnioBlock>();
            NumberOfEntries = Bytes.ReadUshort(6);

            // Whatever the count, the loop parses at most one entry and always from offset 8.
            // NumberOfEntries can therefore be larger than Entries.Count.
            for (int i = 0; i < NumberOfEntries; i++)
            {
                if(i>0) break;
                try
                {
                    PnioBlock result;

                    // A ushort of 52 at offset 8 selects the fixed 158-byte data layout; any other
                    // value treats the rest of the array as an asset management block.
                    if (Bytes.ReadUshort(8) == 52)
                    {
                        result = new IdentificationAndMaintenance5Data(Bytes.ReadByteArray(8, IdentificationAndMaintenance5Data.Size));
                    }
                    else
                    {
                        result = new AssetManagementBlock(Bytes.Skip(8).ToArray());
                    }

                    Entries.Add(result);
                }
                catch(Exception)
                {
                    // A failed parse is dropped, so Entries can stay empty while NumberOfEntries
                    // is not zero.
                    continue;
                }
            }
        }

        public IList<PnioBlock> Entries { get; }

        public ushort NumberOfEntries { get; }
    }
}
