/*
 * Wraps MasterSettings in a MasterConfiguration element; MasterInstance creates it from the
 * communication DTM and calls WriteXml while its own element is still open, so the output nests
 * inside MasterInstance.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class MasterConfiguration : IXmlSerializable
    {
        #region Constructor

        internal MasterConfiguration(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            MasterSettings = new MasterSettings(context, communicationDtm);
        }
        #endregion

        #region Externals

        internal MasterSettings MasterSettings { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MasterConfiguration");

            // Null only if the property is replaced after construction; then an empty
            // MasterConfiguration element is written instead of failing.
            if (MasterSettings != null)
                MasterSettings.WriteXml(writer);

            writer.WriteEndElement();
        }
        #endregion
    }
}
