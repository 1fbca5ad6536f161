/*
 * Holds a block of an id byte, a 32-bit length and an opaque payload of that many bytes. The
 * payload is copied through unchanged in binary and dumped as attributes of an EndBlock element.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class EndBlock : IBinaryReadable, IBinaryWritable, IXmlWritable
    {
        public byte BlockId { get; set; }
        public uint BlockLength { get; set; }
        public byte[] DataBlock { get; set; }

        public void ReadBinary(BinaryReader reader)
        {
            BlockId = reader.ReadByte();
            BlockLength = reader.ReadUInt32();
            // Lengths above int.MaxValue turn negative in the cast and make ReadBytes throw. Near
            // the end of the stream, fewer bytes may come back than requested.
            DataBlock = reader.ReadBytes((int)BlockLength);
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(BlockId);
            writer.Write(BlockLength);
            if (DataBlock != null) { writer.Write(DataBlock); }

        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EndBlock");
            SerializerHelper.WriteAttribute(writer, "BlockId", BlockId);
            SerializerHelper.WriteAttribute(writer, "BlockLength", BlockLength);
            SerializerHelper.WriteAttribute(writer, "DataBlock", DataBlock);
            writer.WriteEndElement();
        }
    }
}
