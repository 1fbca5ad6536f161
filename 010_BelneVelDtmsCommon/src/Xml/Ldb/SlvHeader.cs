/*
 * Parses the header of a slave record: length, address, key, a 24-character name, a 14-character
 * file name, a minimum interval and a control byte. A SubscriberInfoBlock and a V1InfoBlock then
 * read on from the same reader. Writing follows the same order, and the XML form is an SlvHeader
 * element with these values as attributes and the two blocks as children.
 */
using System;
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class SlvHeader : IBinaryReadable, IBinaryWritable, IXmlWritable
    {

        public ushort SlaveHeaderLength { get; set; }
        public byte SlaveAddress { get; set; }
        public byte NormSlaveKey { get; set; }
        public String SlaveName { get; set; }
        public String GSDFilename { get; set; }
        public ushort MinSlaveInterval { get; set; }
        public byte SlaveControl { get; set; }
        public SubscriberInfoBlock SubscriberInfoBlock { get; set; }
        public V1InfoBlock V1InfoBlock { get; set; }


        public void ReadBinary(BinaryReader reader)
        {
            // SlaveHeaderLength is kept and written back, but it does not decide how many bytes
            // are read here.
            SlaveHeaderLength = reader.ReadUInt16();
            SlaveAddress = reader.ReadByte();
            NormSlaveKey = reader.ReadByte();
            // Both names are fixed-width character fields, taken as decoded with any padding left
            // in place.
            SlaveName = new string(reader.ReadChars(24));
            GSDFilename = new string(reader.ReadChars(14));
            MinSlaveInterval = reader.ReadUInt16();
            SlaveControl = reader.ReadByte();

            SubscriberInfoBlock = new SubscriberInfoBlock();
            SubscriberInfoBlock.ReadBinary(reader);

            V1InfoBlock = new V1InfoBlock();
            V1InfoBlock.ReadBinary(reader);
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(SlaveHeaderLength);
            writer.Write(SlaveAddress);
            writer.Write(NormSlaveKey);
            // Each name must keep its fixed width of 24 or 14 characters, or every later field in
            // the record moves.
            writer.Write(SlaveName.ToCharArray());
            writer.Write(GSDFilename.ToCharArray());
            writer.Write(MinSlaveInterval);
            writer.Write(SlaveControl);
            if (SubscriberInfoBlock != null)
                SubscriberInfoBlock.WriteBinary(writer);
            if (V1InfoBlock != null)
                V1InfoBlock.WriteBinary(writer);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlvHeader");
            SerializerHelper.WriteAttribute(writer, "SlaveHeaderLength", SlaveHeaderLength);
            SerializerHelper.WriteAttribute(writer, "SlaveAddress", SlaveAddress);
            SerializerHelper.WriteAttribute(writer, "NormSlaveKey", NormSlaveKey);
            SerializerHelper.WriteAttribute(writer, "SlaveName", SlaveName);
            SerializerHelper.WriteAttribute(writer, "GSDFilename", GSDFilename);
            SerializerHelper.WriteAttribute(writer, "MinSlaveInterval", MinSlaveInterval);
            SerializerHelper.WriteAttribute(writer, "SlaveControl", SlaveControl);
            if (SubscriberInfoBlock != null)
                SubscriberInfoBlock.WriteXml(writer);
            if (V1InfoBlock != null)
                V1InfoBlock.WriteXml(writer);
            writer.WriteEndElement();

        }

    }
}
