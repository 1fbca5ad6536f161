/*
 * Wraps MasterSettings in a MasterConfiguration element. The settings are read from the
 * communication DTM's parameters once, in the constructor.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class MasterConfiguration : IXmlSerializable
    {
        #region .ctors

        internal MasterConfiguration(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // A parse failure in the watchdog time parameter propagates out of this constructor
            // and up through MasterInstance.
            MasterSettings = new MasterSettings(context, communicationDtm);
        }
        #endregion .ctors

        #region private members

        internal MasterSettings MasterSettings { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MasterConfiguration");
            // If MasterSettings is null, the MasterConfiguration element is written empty.
            if (MasterSettings != null) { MasterSettings.WriteXml(writer); }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation


    }
}
