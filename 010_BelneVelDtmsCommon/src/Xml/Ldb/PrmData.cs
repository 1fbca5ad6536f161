/*
 * Holds a parameter telegram prefixed by a 16-bit length that includes its own two bytes, mirrored
 * in binary and shown as a PrmData element.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class PrmData : IBinaryReadable, IBinaryWritable, IXmlWritable
    {

        public ushort ParameterTelegramLength { get; set; }
        public byte[] ParameterTelegram { get; set; }



        public void ReadBinary(BinaryReader reader)
        {
            ParameterTelegramLength = reader.ReadUInt16();
            // A length of 2 gives an empty telegram, and 12 gives ten bytes. Values 0 or 1 make
            // the count negative, and ReadBytes then throws.
            ParameterTelegram = reader.ReadBytes(ParameterTelegramLength - 2);
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(ParameterTelegramLength);
            if (ParameterTelegram != null)
                writer.Write(ParameterTelegram);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PrmData");
            SerializerHelper.WriteAttribute(writer, "ParameterTelegramLength", ParameterTelegramLength);
            SerializerHelper.WriteAttribute(writer, "ParameterTelegram", ParameterTelegram);
            writer.WriteEndElement();
        }


    }
}
