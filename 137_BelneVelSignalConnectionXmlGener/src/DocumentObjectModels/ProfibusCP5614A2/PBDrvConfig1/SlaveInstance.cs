/*
 * Builds the SlaveInstance element: constant busInstanceName and landaliaVersion attributes, then
 * SlaveConfiguration with the slave parameters and SlaveData with the swaps of the communication
 * DTM's signals. Everything is read in the constructor from the same proxy that MasterInstance
 * uses; WriteXml only serializes it.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class SlaveInstance : IXmlSerializable
    {
        #region .ctors

        internal SlaveInstance(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // The version is written as landaliaVersion="1". It is held as an int here and as a
            // byte in MasterInstance, and both print the same digits.
            LandaliaVersion = 1;
            BusInstanceName = "ProfibusSlaveInstance";
            SlaveConfiguration = new SlaveConfiguration(context, communicationDtm);
            SlaveData = new SlaveData(context, communicationDtm);
        }
        #endregion .ctors

        #region private members

        internal string BusInstanceName { get; set; }

        internal int LandaliaVersion { get; set; }

        internal SlaveConfiguration SlaveConfiguration { get; set; }

        internal SlaveData SlaveData { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveInstance");
            // Attributes are written before the two child elements, as XmlWriter requires. Their
            // order differs from MasterInstance, but XML gives attribute order no meaning.
            writer.WriteStartAttribute("busInstanceName");
            writer.WriteValue(BusInstanceName);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();
            if (SlaveConfiguration != null) { SlaveConfiguration.WriteXml(writer); }
            if (SlaveData != null) { SlaveData.WriteXml(writer); }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
