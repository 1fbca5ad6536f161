/*
 * Wraps SlaveSettings in a SlaveConfiguration element; SlaveInstance builds it and writes it
 * before SlaveData.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class SlaveConfiguration : IXmlSerializable
    {
        #region Constructor

        internal SlaveConfiguration(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // The slave settings are read from the communication DTM passed down from the root,
            // not from any child device DTM.
            SlaveSettings = new SlaveSettings(context, communicationDtm);
        }
        #endregion

        #region Externals

        [XmlIgnore]
        internal SlaveSettings SlaveSettings { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveConfiguration");
            #region Elements

            // Skipped only if the property is cleared after construction, leaving an empty
            // SlaveConfiguration element.
            if (SlaveSettings != null)
                SlaveSettings.WriteXml(writer);
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
