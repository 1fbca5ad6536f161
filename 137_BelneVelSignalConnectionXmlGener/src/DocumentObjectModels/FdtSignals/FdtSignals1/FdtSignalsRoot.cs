using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.FdtSignals.FdtSignals1
{
    /// <summary>
    /// Root element for FdtSignals.
    /// Generates structure FdtSignals.xsd.xml
    /// </summary>
    internal class FdtSignalsRoot : IConfigurationDom, IXmlSerializable
    {
        #region Public Properties

        /// <summary>
        /// snc_VERSION number
        /// </summary>
        internal uint LandaliaVersion { get; set; }

        /// <summary>
        /// Version is added automatically to headers in the KRC XML files.
        /// </summary>
        internal Version Version { get; set; }

        /// <summary>
        /// Gets or sets the FDT signals.
        /// </summary>
        internal List<FdtSignal> FdtSignals { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Only context is used here, and it must not be null because FdtSignal.Create reads it
        /// directly. target is ignored.
        /// </summary>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            LandaliaVersion = 1;
            this.Version = new Version(string.Empty, string.Empty, 100); // Dummy version, will be replaced when file is written.
            FdtSignals = FdtSignal.Create(context);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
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
            throw new NotSupportedException();
        }

        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FdtSignals");
            // The xsi prefix is bound to the XML Schema instance namespace. The schema location is
            // an absolute path on the controller.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/FdtSignals.xsd");

            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(this.LandaliaVersion);
            writer.WriteEndAttribute();

            // FdtSignals is filled by Initialize and must be set before writing, or the loop
            // throws. The signals come out in the sorted order.
            foreach (var fdtSignal in FdtSignals)
            {
                fdtSignal.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
        #endregion
    }
}
