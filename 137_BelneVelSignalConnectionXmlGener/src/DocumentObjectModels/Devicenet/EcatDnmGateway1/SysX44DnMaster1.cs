/*
 * Writes the SYS-X44_DN-Master1 element, which groups two slave lists built from the same
 * generation context and DTM proxy: the optional list first, then the continue-with-warning list.
 * Both lists are created in the constructor, so their content reflects the DTM's device settings
 * at that moment.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Devicenet.EcatDnmGateway1
{
    internal class SysX44DnMaster1 : IXmlSerializable
    {
        #region .ctors

        internal SysX44DnMaster1(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            OptionalDnSlaveList = new OptionalDnSlaveList(context, dtmProxy);
            ContinueWithWarningDnSlaveList = new ContinueWithWarningDnSlaveList(context, dtmProxy);
        }

        #endregion .ctors

        #region private members

        internal ContinueWithWarningDnSlaveList ContinueWithWarningDnSlaveList { get; set; }

        internal OptionalDnSlaveList OptionalDnSlaveList { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SYS-X44_DN-Master1");
            //sub-elements
            if (OptionalDnSlaveList != null) { OptionalDnSlaveList.WriteXml(writer); }
            if (ContinueWithWarningDnSlaveList != null) { ContinueWithWarningDnSlaveList.WriteXml(writer); }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
