/*
 * Parses one slave record: a four-byte parameter header, then in fixed order an SlvHeader,
 * PrmData, SlaveModuleList and CfgData, then two trailing reserved bytes. Each nested part reads
 * its own bytes from the shared reader, so the order of the ReadBinary calls is the stream layout
 * and must match WriteBinary. The XML form is a SlaveBlock element that holds the parts as
 * children.
 */
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class DPSlaveBlock : IBinaryReadable, IBinaryWritable, IXmlWritable

    {
        public byte ParameterBlockNumber { get; set; }
        public byte ParameterBlockVersion { get; set; }
        public ushort ParameterBlockLength { get; set; }
        public SlvHeader SlvHeader { get; set; }
        public PrmData PrmData { get; set; }
        public SlaveModuleList SlaveModuleList { get; set; }
        public CfgData CfgData { get; set; }

        public byte Reserved1 { get; set; }
        public byte Reserved2 { get; set; }


        /// <summary>
        /// No length or boundary is checked between parts. Each part starts where the previous one
        /// stopped, so a wrong length in one part shifts every later field.
        /// </summary>
        public void ReadBinary(System.IO.BinaryReader reader)
        {
            ParameterBlockNumber = reader.ReadByte();
            ParameterBlockVersion = reader.ReadByte();
            ParameterBlockLength = reader.ReadUInt16();

            SlvHeader = new SlvHeader();
            SlvHeader.ReadBinary(reader);


            PrmData = new PrmData();
            PrmData.ReadBinary(reader);

            SlaveModuleList = new SlaveModuleList();
            SlaveModuleList.ReadBinary(reader);


            CfgData = new CfgData();
            CfgData.ReadBinary(reader);

            Reserved1 = reader.ReadByte();
            Reserved2 = reader.ReadByte();
        }

        public void WriteBinary(System.IO.BinaryWriter writer)
        {
            writer.Write(ParameterBlockNumber);
            writer.Write(ParameterBlockVersion);
            writer.Write(ParameterBlockLength);
            // A null part is skipped without writing any placeholder bytes, and the output then no
            // longer has the layout ReadBinary reads.
            if (SlvHeader != null)
                SlvHeader.WriteBinary(writer);
            if (PrmData != null)
                PrmData.WriteBinary(writer);
            if (SlaveModuleList != null)
                SlaveModuleList.WriteBinary(writer);
            if (CfgData != null)
                CfgData.WriteBinary(writer);
            writer.Write(Reserved1);
            writer.Write(Reserved2);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveBlock");
            SerializerHelper.WriteAttribute(writer, "ParameterBlockNumber", ParameterBlockNumber);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockVersion", ParameterBlockVersion);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockLength", ParameterBlockLength);

            if (SlvHeader != null)
                SlvHeader.WriteXml(writer);
            if (PrmData != null)
                PrmData.WriteXml(writer);
            if (SlaveModuleList != null)
                SlaveModuleList.WriteXml(writer);
            if (CfgData != null)
                CfgData.WriteXml(writer);

            // Both reserved bytes become sibling elements with the same name, told apart only by
            // their order.
            SerializerHelper.WriteElement(writer, "Reserved", Reserved1);
            SerializerHelper.WriteElement(writer, "Reserved", Reserved2);
            writer.WriteEndElement();
        }


    }
}
