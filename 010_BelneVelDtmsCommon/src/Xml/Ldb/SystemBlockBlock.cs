/*
 * Holds only a four-byte parameter block header of number, version and 16-bit length, with no
 * body. It writes the header back in the same order or as a generic Block element.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class SystemBlockBlock : IBinaryReadable, IBinaryWritable, IXmlWritable
    {
        public byte ParameterBlockNumber { get; set; }
        public byte ParameterBlockVersion { get; set; }
        public ushort ParameterBlockLength { get; set; }
        public void ReadBinary(BinaryReader reader)
        {
            ParameterBlockNumber = reader.ReadByte();
            ParameterBlockVersion = reader.ReadByte();
            // Only these four bytes are consumed. ParameterBlockLength is not used to skip
            // anything after them, so this method leaves any further bytes unread.
            ParameterBlockLength = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(ParameterBlockNumber);
            writer.Write(ParameterBlockVersion);
            writer.Write(ParameterBlockLength);
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Block");
            SerializerHelper.WriteAttribute(writer, "ParameterBlockNumber", ParameterBlockNumber);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockVersion", ParameterBlockVersion);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockLength", ParameterBlockLength);          
            writer.WriteEndElement();
        }
    }
}
