/*
 * Parses a block made of an id byte, a 32-bit length, a DPBlockParameterBlock and a run of
 * DPSlaveBlock records, and writes it back in the same order, either as binary or as a DPBlock XML
 * element. The number of slave records comes from the parameter block's NormSlaveCount, so that
 * block must be read first.
 */
using System.Collections.Generic;
using System.IO;
using BelneVel.Dtms.Common.Interfaces;
using System.Xml;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class DPBlock : IBinaryReadable, IBinaryWritable, IXmlWritable

    {
        public byte BlockId { get; set; }
        public uint BlockLength { get; set; }
        public DPBlockParameterBlock ParameterBlock { get; set; }
        public List<DPSlaveBlock> DpSlaveBlocks { get; set; }

        public void ReadBinary(BinaryReader reader)
        {
            BlockId = reader.ReadByte();
            // Stored and written back, but not used to limit how far reading goes.
            BlockLength = reader.ReadUInt32();
            ParameterBlock = new DPBlockParameterBlock();
            ParameterBlock.ReadBinary(reader);
            DpSlaveBlocks = new List<DPSlaveBlock>();
            // A NormSlaveCount of 3 reads exactly three slave blocks, and 0 leaves the list empty
            // rather than null.
            for (int i = 0; i < ParameterBlock.NormSlaveCount; i++)
            {
                var slaveBlock = new DPSlaveBlock();
                slaveBlock.ReadBinary(reader);
                DpSlaveBlocks.Add(slaveBlock);
            }
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(BlockId);
            // Written as stored; it is not recomputed from the parameter block and the slave list.
            writer.Write(BlockLength);
            if (ParameterBlock != null)
                ParameterBlock.WriteBinary(writer);
            if (DpSlaveBlocks != null)
            {
                foreach (var slaveBlock in DpSlaveBlocks)
                {
                    slaveBlock.WriteBinary(writer);
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DPBlock");
            SerializerHelper.WriteAttribute(writer, "BlockId", BlockId);
            SerializerHelper.WriteAttribute(writer, "BlockLength", BlockLength);
            if (ParameterBlock != null)
                ParameterBlock.WriteXml(writer);
            if (DpSlaveBlocks != null)
            {
                foreach (var slaveBlock in DpSlaveBlocks)
                {
                    slaveBlock.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }
    }
}
