/*
 * Groups the master and slave instance subtrees under a DriverInstances element. Both get the same
 * context and communication DTM proxy, so each reads its settings and signals from that one DTM.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    /// <summary>
    /// driver instances dom
    /// </summary>
    internal class DriverInstances : IXmlSerializable
    {
        #region .ctors

        internal DriverInstances(IXmlGenerationContext context, IDtmProxy target)
        {
            MasterInstance = new MasterInstance(context, target);
            // Both children are built in the constructor, so a parameter parse error or a failed
            // signal lookup surfaces here rather than during WriteXml.
            SlaveInstance = new SlaveInstance(context, target);
        }
        #endregion .ctors
        #region private members

        internal MasterInstance MasterInstance { get; set; }

        internal SlaveInstance SlaveInstance { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DriverInstances");
            // MasterInstance is always written before SlaveInstance, whatever order they were
            // built in.
            if (MasterInstance != null) { MasterInstance.WriteXml(writer); }
            if (SlaveInstance != null) { SlaveInstance.WriteXml(writer); }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation

    }
}
