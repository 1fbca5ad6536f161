/*
 * Reads a five-byte header of id, profile features and length. An AddData part follows only when
 * the length says there is more than the header. The same layout is written back, either in binary
 * or as an EquidistanceBlock element.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class EquidistanceBlock : IBinaryReadable, IBinaryWritable, IXmlWritable
    {
        public byte BlockId { get; set; }
        public ushort ProfileFeatures { get; set; }
        public ushort BlockLength { get; set; }

        public AddData AddData { get; set; }

        public void ReadBinary(BinaryReader reader)
        {
            BlockId = reader.ReadByte();
            ProfileFeatures = reader.ReadUInt16();
            BlockLength = reader.ReadUInt16();

            // The header just read takes 1 + 2 + 2 = 5 bytes. A BlockLength of 5 leaves AddData
            // null, and 6 or more reads it.
            if (BlockLength > 5)
            {
                AddData = new AddData();
                AddData.ReadBinary(reader);
            }

        }
        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(BlockId);
            writer.Write(ProfileFeatures);
            writer.Write(BlockLength);
            // Whether AddData is present, not BlockLength, decides what is written, so the two
            // must agree for a round trip.
            if (AddData != null)
            {
                AddData.WriteBinary(writer);
            }
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EquidistanceBlock");
            SerializerHelper.WriteAttribute(writer, "BlockId", BlockId);
            SerializerHelper.WriteAttribute(writer, "ProfileFeatures", ProfileFeatures);
            SerializerHelper.WriteAttribute(writer, "BlockLength", BlockLength);
            if (AddData != null)
            {
                AddData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
