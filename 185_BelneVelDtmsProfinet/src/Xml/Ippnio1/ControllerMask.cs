/*
 * Writes a controller mask address as a CtlrMask element, with attributes d1 to d4 and the ExCRC
 * value formatted by ToXmlString.
 */
using System.Net;
using System.Xml;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class ControllerMask : IXmlWritable
    {
        public ExCRC ExCRC { get; set; }

        public IPAddress Value { get; set; }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"CtlrMask");

            // Value must be set and hold four bytes; d1 to d4 take them in the order
            // GetAddressBytes returns them.
            SerializerHelper.WriteAttribute(writer, @"d1", this.Value.GetAddressBytes()[0]);
            SerializerHelper.WriteAttribute(writer, @"d2", this.Value.GetAddressBytes()[1]);
            SerializerHelper.WriteAttribute(writer, @"d3", this.Value.GetAddressBytes()[2]);
            SerializerHelper.WriteAttribute(writer, @"d4", this.Value.GetAddressBytes()[3]);
            SerializerHelper.WriteAttribute(writer, @"ExCRC", this.ExCRC.ToXmlString());

            writer.WriteEndElement();
        }
    }
}
