/*
 * Describes the PROFIBUS master as a MasterInstance element: fixed version and bus instance name
 * attributes, then the master configuration and the list of slaves. Both children read the same
 * communication DTM, and SlaveList turns each of its child DTMs into a Slave. DriverInstances
 * builds this object and writes it first among its children.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class MasterInstance : IXmlSerializable
    {
        #region Constructor
        internal MasterInstance(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // Constant values; nothing read from the DTM affects these two attributes.
            LandaliaVersion = 1;
            BusInstanceName = "ProfibusMasterInstance";
            MasterConfiguration = new MasterConfiguration(context, communicationDtm);
            SlaveList = new SlaveList(context, communicationDtm);
        }
        #endregion

        #region Externals

        [XmlAttribute(DataType = "hexBinary")]
        internal string BusInstanceName { get; set; }

        [XmlAttribute(DataType = "unsignedByte")]
        internal byte LandaliaVersion { get; set; }

        [XmlIgnore]
        internal MasterConfiguration MasterConfiguration { get; set; }

        internal SlaveList SlaveList { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MasterInstance");
            #region Attributes

            // Attributes must be written before any child element, because once
            // MasterConfiguration starts its element the writer can no longer add attributes to
            // MasterInstance.
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("busInstanceName");
            writer.WriteValue(BusInstanceName);
            writer.WriteEndAttribute();
            #endregion

            #region Elements

            if (MasterConfiguration != null)
                MasterConfiguration.WriteXml(writer);

            // Child order in the output follows the call order: configuration first, then the
            // slave list.
            if (SlaveList != null)
                SlaveList.WriteXml(writer);
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
