/*
 * Maps a fixed-layout binary parameter record field by field, reading and writing every property
 * in declaration order, and lists most of the values as attributes of a ParameterBlock XML
 * element. With one byte per character the record is 37 bytes: 11 bytes of numbers, a 14-character
 * file name, then 12 more bytes. Its NormSlaveCount tells DPBlock how many slave blocks follow it
 * in the stream.
 */
using System;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class DPBlockParameterBlock : IBinaryReadable, IBinaryWritable, IXmlWritable
    {
        public byte ParameterBlockNumber { get; set; }
        public byte ParameterBlockVersion { get; set; }
        public ushort ParameterBlockLength { get; set; }
        public byte CtrlPollToResetStateLst { get; set; }
        public ushort DataControlTime { get; set; }
        public ushort MasterPollTimeout { get; set; }
        public ushort Master2PollTimeout { get; set; }
        public String GSDFileName { get; set; }
        public ushort ReservedWdTimeout { get; set; }
        public byte Reserved { get; set; }
        public byte CyclGlobCtrlIdent { get; set; }
        public ushort MaxMinSlaveIntervall { get; set; }
        public ushort DPDelayTime { get; set; }
        public ushort NotNormSlaveCount { get; set; }
        /// <summary>
        /// Read last. DPBlock uses it as the count of DPSlaveBlock records to read after this
        /// block.
        /// </summary>
        public ushort NormSlaveCount { get; set; }

        /// <summary>
        /// Multi-byte values are little-endian, as BinaryReader reads them. The numeric reads throw
        /// EndOfStreamException when the stream runs out.
        /// </summary>
        public void ReadBinary(System.IO.BinaryReader reader)
        {
            ParameterBlockNumber = reader.ReadByte();
            ParameterBlockVersion = reader.ReadByte();
            ParameterBlockLength = reader.ReadUInt16();
            CtrlPollToResetStateLst = reader.ReadByte();
            DataControlTime = reader.ReadUInt16();
            MasterPollTimeout = reader.ReadUInt16();
            Master2PollTimeout = reader.ReadUInt16();
            // Exactly 14 characters are decoded in the reader's encoding and kept as they are,
            // including any padding characters, with no trimming.
            GSDFileName = new string(reader.ReadChars(14));
            ReservedWdTimeout = reader.ReadUInt16();
            Reserved = reader.ReadByte();
            CyclGlobCtrlIdent = reader.ReadByte();
            MaxMinSlaveIntervall = reader.ReadUInt16();
            DPDelayTime = reader.ReadUInt16();
            NotNormSlaveCount = reader.ReadUInt16();
            NormSlaveCount = reader.ReadUInt16();
        }

        public void WriteBinary(System.IO.BinaryWriter writer)
        {
            writer.Write(ParameterBlockNumber);
            writer.Write(ParameterBlockVersion);
            writer.Write(ParameterBlockLength);
            writer.Write(CtrlPollToResetStateLst);
            writer.Write(DataControlTime);
            writer.Write(MasterPollTimeout);
            writer.Write(Master2PollTimeout);
            // Writes as many characters as the string holds, so GSDFileName must have exactly 14
            // for the record to keep the layout ReadBinary expects. A null name throws before any
            // of the later fields are written.
            writer.Write(GSDFileName.ToCharArray());
            writer.Write(ReservedWdTimeout);
            writer.Write(Reserved);
            writer.Write(CyclGlobCtrlIdent);
            writer.Write(MaxMinSlaveIntervall);
            writer.Write(DPDelayTime);
            writer.Write(NotNormSlaveCount);
            writer.Write(NormSlaveCount);
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ParameterBlock");
            SerializerHelper.WriteAttribute(writer, "ParameterBlockNumber", ParameterBlockNumber);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockVersion", ParameterBlockVersion);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockLength", ParameterBlockLength);
            SerializerHelper.WriteAttribute(writer, "CtrlPollToResetStateLst", CtrlPollToResetStateLst);
            SerializerHelper.WriteAttribute(writer, "DataControlTime", DataControlTime);
            SerializerHelper.WriteAttribute(writer, "MasterPollTimeout", MasterPollTimeout);
            SerializerHelper.WriteAttribute(writer, "Master2PollTimeout", Master2PollTimeout);
            SerializerHelper.WriteAttribute(writer, "GSDFileName", GSDFileName);
            SerializerHelper.WriteAttribute(writer, "ReservedWdTimeout", ReservedWdTimeout);
            SerializerHelper.WriteAttribute(writer, "Reserved", Reserved);
            SerializerHelper.WriteAttribute(writer, "CyclGlobCtrlIdent", CyclGlobCtrlIdent);
            SerializerHelper.WriteAttribute(writer, "NotNormSlaveCount", NotNormSlaveCount);
            SerializerHelper.WriteAttribute(writer, "NormSlaveCount", NormSlaveCount);
            writer.WriteEndElement();
        }

    }
}
