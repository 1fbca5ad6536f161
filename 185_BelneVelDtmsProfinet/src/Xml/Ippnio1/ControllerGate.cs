/*
 * Holds a gateway address with an ExCRC value. It moves the pair between a six-byte binary form
 * and a CtlrGate XML element whose d1 to d4 attributes carry the four address bytes.
 */
using System.IO;
using System.Net;
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class ControllerGate : IXmlWritable, IBinaryWritable, IBinaryReadable
    {
        /// <summary>
        /// Reads the binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadBinary(BinaryReader reader)
        {
            // Reads four address bytes followed by a ushort, the same order WriteBinary uses; if
            // fewer than four bytes remain, the IPAddress constructor rejects the short array.
            this.Value = new IPAddress(reader.ReadBytes(4));
            this.ExCRC = (ExCRC)reader.ReadUInt16();
        }

        public ExCRC ExCRC { get; set; }

        public IPAddress Value { get; set; }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(this.Value.GetAddressBytes());
            // The ushort is written in BinaryWriter's little-endian order, which ReadUInt16 reads
            // back.
            writer.Write((ushort)this.ExCRC);
        }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"CtlrGate");

            SerializerHelper.WriteAttribute(writer, @"d1", this.Value.GetAddressBytes()[0]);
            SerializerHelper.WriteAttribute(writer, @"d2", this.Value.GetAddressBytes()[1]);
            SerializerHelper.WriteAttribute(writer, @"d3", this.Value.GetAddressBytes()[2]);
            SerializerHelper.WriteAttribute(writer, @"d4", this.Value.GetAddressBytes()[3]);
            SerializerHelper.WriteAttribute(writer, @"ExCRC", this.ExCRC.ToXmlString());

            writer.WriteEndElement();
        }
    }
}
