/*
 * Builds the MasterInstance element: two constant attributes, then a MasterConfiguration with the
 * master's settings and a SlaveList with one entry per child DTM of the communication DTM. All
 * content is computed in the constructor; WriteXml only serializes it, writing attributes before
 * children as XmlWriter requires.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class MasterInstance : IXmlSerializable
    {
        #region .ctors

        internal MasterInstance(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            // These are constants. The version is stored as a byte and written as
            // landaliaVersion="1".
            LandaliaVersion = 1;
            BusInstanceName = "ProfibusMasterInstance";
            MasterConfiguration = new MasterConfiguration(context, communicationDtm);
            SlaveList = new SlaveList(context, communicationDtm);
        }

        #endregion .ctors

        #region private members
        internal string BusInstanceName { get; set; }

        internal byte LandaliaVersion { get; set; }

        internal MasterConfiguration MasterConfiguration { get; set; }

        internal SlaveList SlaveList { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MasterInstance");
            // All attribute writes must come before the child element calls below, otherwise
            // XmlWriter throws InvalidOperationException.
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("busInstanceName");
            writer.WriteValue(BusInstanceName);
            writer.WriteEndAttribute();

            if (MasterConfiguration != null) { MasterConfiguration.WriteXml(writer); }
            // SlaveList follows MasterConfiguration in the output, matching the call order.
            if (SlaveList != null) { SlaveList.WriteXml(writer); }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
