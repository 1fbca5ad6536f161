/*
 * Wraps SlaveSettings in a SlaveConfiguration element. The seven slave parameters are read from
 * the communication DTM once, when this object is constructed inside SlaveInstance.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class SlaveConfiguration : IXmlSerializable
    {
        #region .ctors

        internal SlaveConfiguration(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // A malformed numeric parameter, such as non-numeric SlaveStateTimeout text, throws
            // here and stops the whole SlaveInstance construction.
            SlaveSettings = new SlaveSettings(context, communicationDtm);
        }
        #endregion .ctors

        #region private members

        internal SlaveSettings SlaveSettings { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveConfiguration");
            // Without settings, the element is written empty.
            if (SlaveSettings != null) { SlaveSettings.WriteXml(writer); }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
