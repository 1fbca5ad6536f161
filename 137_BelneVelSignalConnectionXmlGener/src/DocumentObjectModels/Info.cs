/*
 * Write-only XML form of a version string: WriteXml emits an empty Info element whose single
 * Version attribute holds the string given to the constructor.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels
{
    internal class Info : IXmlSerializable
    {
        internal Info(String version)
        {
            this.Version = version;
        }

        internal String Version { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reading back is not supported, so any attempt to deserialize throws.
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Info");

            writer.WriteStartAttribute("Version");
            writer.WriteValue(this.Version);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }
    }
}
