/*
 * Holds one length-prefixed byte block in binary form and renders it as a CfgData XML element.
 * ConfigDataLength counts its own two bytes plus the telegram.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class CfgData : IBinaryReadable, IBinaryWritable, IXmlWritable
    {

        public ushort ConfigDataLength { get; set; }
        public byte[] ConfigTelegram { get; set; }



        public void ReadBinary(BinaryReader reader)
        {
            ConfigDataLength = reader.ReadUInt16();
            // The stored length includes the two-byte length field, so 10 yields an 8-byte
            // telegram. A length below 2 makes the count negative, and ReadBytes then throws.
            ConfigTelegram = reader.ReadBytes(ConfigDataLength - 2);
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(ConfigDataLength);
            if (ConfigTelegram != null)
                writer.Write(ConfigTelegram);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("CfgData");
            SerializerHelper.WriteAttribute(writer, "ConfigDataLength", ConfigDataLength);
            SerializerHelper.WriteAttribute(writer, "ConfigTelegram", ConfigTelegram);
            writer.WriteEndElement();
        }


    }
}
