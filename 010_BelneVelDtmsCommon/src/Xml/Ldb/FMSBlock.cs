/*
 * Carries an id byte, a 32-bit length and a raw payload of that length, with no parsing of the
 * payload. Binary output repeats the stored length and bytes, and XML output puts all three on an
 * FMSBlock element.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class FMSBlock : IBinaryReadable, IBinaryWritable, IXmlWritable
    {
        public byte BlockId { get; set; }
        public uint BlockLength { get; set; }
        public byte[] DataBlock { get; set; }

        public void ReadBinary(BinaryReader reader)
        {
            BlockId = reader.ReadByte();
            BlockLength = reader.ReadUInt32();
            DataBlock = reader.ReadBytes((int)BlockLength);
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(BlockId);
            // Written as stored, even if DataBlock has since changed size or is null.
            writer.Write(BlockLength);
            if (DataBlock != null) { writer.Write(DataBlock); }

        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FMSBlock");
            SerializerHelper.WriteAttribute(writer, "BlockId", BlockId);
            SerializerHelper.WriteAttribute(writer, "BlockLength", BlockLength);
            SerializerHelper.WriteAttribute(writer, "DataBlock", DataBlock);
            writer.WriteEndElement();
        }
    }
}
