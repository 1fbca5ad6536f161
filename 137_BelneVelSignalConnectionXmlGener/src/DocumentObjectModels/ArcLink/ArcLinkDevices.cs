using Syritia.Archive;
using Syritia.Components;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Common;
using BelneVel.SignalConnection.Common;
using BelneVel.Dtms.Common.Interfaces.Profinet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;


namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ArcLink
{

    /// <summary>
    /// Root element for ArcLink profinet device.
    /// Generates structure ArcLink.xsd.xml
    /// </summary>
    internal class ArcLinkDevices : IXmlSerializable
    {
        /// <summary>
        /// The list starts empty and is filled by the code that creates this object.
        /// </summary>
        internal IList<ArcLinkDevice> Devices { get; private set; }

        public ArcLinkDevices()
        {
            this.Devices = new List<ArcLinkDevice>();
        }

        /// <summary>
        /// Gets the XML schema.
        /// </summary>
        /// <returns>XML schema.</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // no schema used, because code is generated
            return null;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">Reader to read serialized object from.</param>
        /// <exception cref="NotSupportedException">always thrown because not used</exception>
        public void ReadXml(XmlReader reader)
        {
            // Not used, we just generate the XML file .
            throw new System.NotSupportedException();
        }



        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Devices");
            this.Devices.ForEach(device => device.WriteXml(writer));
            writer.WriteEndElement();
        }

        internal bool Validate(IXmlGenerationContext context)
        {
            // All stops at the first invalid device, so only that device is logged. An empty list
            // counts as valid.
            return this.Devices.All(device => device.Validate(context));
        }
    }
}
