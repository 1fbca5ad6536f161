/*
 * Write-only XML form of an integer schema version: WriteXml emits an empty Schema element with
 * one Version attribute, written through WriteValue so the XML writer formats the number.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels
{
    internal class Schema : IXmlSerializable
    {
        internal Schema(int version)
        {
            this.Version = version;
        }
        internal Int32 Version { get; set; }
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Deserialization is never supported here.
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Schema");

            writer.WriteStartAttribute("Version");
            writer.WriteValue(this.Version);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }
    }
}
