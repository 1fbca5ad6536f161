/*
 * Groups the master and slave halves of the driver configuration under one DriverInstances
 * element. Both halves are built from the same DTM passed in, so the master side and the slave
 * side read their settings from one source, and WriteXml emits them in a fixed order, master
 * first.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class DriverInstances : IXmlSerializable
    {
        #region Constructor

        internal DriverInstances(IXmlGenerationContext context, IDtmProxy target)
        {
            MasterInstance = new MasterInstance(context, target);
            SlaveInstance = new SlaveInstance(context, target);
        }
        #endregion

        #region Externals

        internal MasterInstance MasterInstance { get; set; }

        internal SlaveInstance SlaveInstance { get; set; }
        #endregion

        #region IXmlSerializable members

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DriverInstances");
            
            #region Elements

            // Each child writes its own complete element, so these calls must stay between this
            // start and end element; a child set to null after construction is skipped and leaves
            // no element.
            if (MasterInstance != null)
                MasterInstance.WriteXml(writer);

            if (SlaveInstance != null)
                SlaveInstance.WriteXml(writer);
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
