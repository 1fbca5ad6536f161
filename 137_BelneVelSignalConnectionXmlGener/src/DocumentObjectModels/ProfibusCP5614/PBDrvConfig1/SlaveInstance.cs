/*
 * Describes the communication DTM's own slave side as a SlaveInstance element: a constant bus
 * instance name and version, then the slave configuration and slave data. Both children read the
 * communication DTM. DriverInstances writes this element after MasterInstance.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class SlaveInstance : IXmlSerializable
    {
        #region Constructor

        internal SlaveInstance(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // Constants; the DTM does not influence these attributes.
            LandaliaVersion = 1;
            BusInstanceName = "ProfibusSlaveInstance";
            SlaveConfiguration = new SlaveConfiguration(context, communicationDtm);
            SlaveData = new SlaveData(context, communicationDtm);
        }
        #endregion

        #region Externals

        [XmlAttribute(DataType = "hexBinary")]
        internal string BusInstanceName { get; set; }

        [XmlAttribute(DataType = "unsignedByte")]
        internal int LandaliaVersion { get; set; }

        [XmlIgnore]
        internal SlaveConfiguration SlaveConfiguration { get; set; }

        [XmlIgnore]
        internal SlaveData SlaveData { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveInstance");

            #region Attributes

            // Attribute order in the output follows these calls, and here it differs from
            // MasterInstance, where landaliaVersion comes first.
            writer.WriteStartAttribute("busInstanceName");
            writer.WriteValue(BusInstanceName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();
            #endregion

            #region Elements

            // Attributes are complete before the first child starts; SlaveConfiguration is written
            // before SlaveData.
            if (SlaveConfiguration != null)
                SlaveConfiguration.WriteXml(writer);

            if (SlaveData != null)
                SlaveData.WriteXml(writer);
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
