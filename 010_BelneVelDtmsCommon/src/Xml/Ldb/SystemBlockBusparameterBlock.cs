/*
 * Maps a fixed 35-byte binary bus parameter record: a four-byte header, then station, rate, timing
 * and ring settings, read and written in declaration order. The baud rate travels as a 16-bit
 * number and is held as the BaudRate enum. XML output puts every field on a BusparameterBlock
 * element, using upper-case names for several timing values.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class SystemBlockBusparameterBlock : IBinaryReadable, IBinaryWritable, IXmlWritable
    {
        public byte ParameterBlockNumber { get; set; }
        public byte ParameterBlockVersion { get; set; }
        public ushort ParameterBlockLength { get; set; }
        public byte Hsa { get; set; }
        public byte MasterAddr { get; set; }
        public ushort StationType { get; set; }
        public BaudRate BaudRate { get; set; }
        public ushort Redundancy { get; set; }
        public ushort RetryConter { get; set; }
        public byte DefaultSAP { get; set; }
        public byte NetworkSAP { get; set; }
        public ushort Tsl { get; set; }
        public ushort Tqui { get; set; }
        public ushort Tset { get; set; }
        public ushort MinTsdr { get; set; }
        public ushort MaxTsdr { get; set; }
        public uint Ttr { get; set; }
        public byte GapFactor { get; set; }
        public ushort InRingDesired { get; set; }
        public ushort PhysLayer { get; set; }


        /// <summary>
        /// Each read advances the shared reader, so the order of these statements is the byte
        /// layout; moving one line shifts every later field.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            ParameterBlockNumber = reader.ReadByte();
            ParameterBlockVersion = reader.ReadByte();
            ParameterBlockLength = reader.ReadUInt16();
            Hsa = reader.ReadByte();
            MasterAddr = reader.ReadByte();
            StationType = reader.ReadUInt16();
            // The cast accepts any 16-bit value, including values the enum does not name. Such a
            // value is still stored and written back unchanged.
            BaudRate = (BaudRate)reader.ReadUInt16();
            Redundancy = reader.ReadUInt16();
            RetryConter = reader.ReadUInt16();
            DefaultSAP = reader.ReadByte();
            NetworkSAP = reader.ReadByte();
            Tsl = reader.ReadUInt16();
            Tqui = reader.ReadUInt16();
            Tset = reader.ReadUInt16();
            MinTsdr = reader.ReadUInt16();
            MaxTsdr = reader.ReadUInt16();
            // Ttr is the only 32-bit field, taking four bytes where the neighbouring timing values
            // take two.
            Ttr = reader.ReadUInt32();
            GapFactor = reader.ReadByte();
            InRingDesired = reader.ReadUInt16();
            PhysLayer = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(ParameterBlockNumber);
            writer.Write(ParameterBlockVersion);
            writer.Write(ParameterBlockLength);
            writer.Write(Hsa);
            writer.Write(MasterAddr);
            writer.Write(StationType);
            // Cast back to the same 16-bit width, so the record stays 35 bytes.
            writer.Write((ushort)BaudRate);
            writer.Write(Redundancy);
            writer.Write(RetryConter);
            writer.Write(DefaultSAP);
            writer.Write(NetworkSAP);
            writer.Write(Tsl);
            writer.Write(Tqui);
            writer.Write(Tset);
            writer.Write(MinTsdr);
            writer.Write(MaxTsdr);
            writer.Write(Ttr);
            writer.Write(GapFactor);
            writer.Write(InRingDesired);
            writer.Write(PhysLayer);
        }


        public void WriteXml(XmlWriter writer)
        {
            // Several attribute names differ from the property names (HSA, Baudrate, TSL, TQUI,
            // TSET, MinTSDR, MaxTSDR, TTR). Anything that reads this XML must use the attribute
            // spellings.
            writer.WriteStartElement("BusparameterBlock");
            SerializerHelper.WriteAttribute(writer, "ParameterBlockNumber", ParameterBlockNumber);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockVersion", ParameterBlockVersion);
            SerializerHelper.WriteAttribute(writer, "ParameterBlockLength", ParameterBlockLength);
            SerializerHelper.WriteAttribute(writer, "HSA", Hsa);
            SerializerHelper.WriteAttribute(writer, "MasterAddr", MasterAddr);
            SerializerHelper.WriteAttribute(writer, "StationType", StationType);
            // The enum's name is written rather than its number. An unnamed value prints as its
            // decimal number, because Enum.ToString does that for undefined values.
            SerializerHelper.WriteAttribute(writer, "Baudrate", BaudRate.ToString());
            SerializerHelper.WriteAttribute(writer, "Redundancy", Redundancy);
            SerializerHelper.WriteAttribute(writer, "RetryConter", RetryConter);
            SerializerHelper.WriteAttribute(writer, "DefaultSAP", DefaultSAP);
            SerializerHelper.WriteAttribute(writer, "NetworkSAP", NetworkSAP);
            SerializerHelper.WriteAttribute(writer, "TSL", Tsl);
            SerializerHelper.WriteAttribute(writer, "TQUI", Tqui);
            SerializerHelper.WriteAttribute(writer, "TSET", Tset);
            SerializerHelper.WriteAttribute(writer, "MinTSDR", MinTsdr);
            SerializerHelper.WriteAttribute(writer, "MaxTSDR", MaxTsdr);
            SerializerHelper.WriteAttribute(writer, "TTR", Ttr);
            SerializerHelper.WriteAttribute(writer, "GapFactor", GapFactor);
            SerializerHelper.WriteAttribute(writer, "InRingDesired", InRingDesired);
            SerializerHelper.WriteAttribute(writer, "PhysLayer", PhysLayer);
            writer.WriteEndElement();
        }
    }
}
