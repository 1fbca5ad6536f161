/*
 * Root of the first driver layout for one DTM. Initialize records a version built with 100, then
 * builds the adapter and scanner sections. It drops the adapter if it has no local slaves and the
 * scanner if it has no devices, so a project may produce only the version. WriteXml emits the
 * Driver element with a schema location attribute, then whichever of the version, adapter and
 * scanner remain, in that order.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver1
{
    internal class EipioDriverRoot : IConfigurationDom, IXmlSerializable
    {
        internal AdapterInstance AdapterInstance { get; set; }

        internal ScannerInstance ScannerInstance { get; set; }

        internal Version Version { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // A target that is null or not an IDtmProxy is reported as ArgumentNullException on
            // target.
            if (!(target is IDtmProxy))
            {
                throw new ArgumentNullException(nameof(target));
            }

            this.Version = new Version(string.Empty, string.Empty, 100);
            IDtmProxy dtmProxy = (IDtmProxy)target;

            this.AdapterInstance = new AdapterInstance(context, dtmProxy);
            if (this.AdapterInstance != null)
            {
                // Clearing the adapter here keeps an empty AdapterInstance element out of the
                // output.
                if (this.AdapterInstance.LocalSlaves == null || this.AdapterInstance.LocalSlaves.Count == 0)
                {
                    this.AdapterInstance = null;
                }
            }

            this.ScannerInstance = new ScannerInstance(context, dtmProxy);
            if (this.ScannerInstance != null)
            {
                // An empty scanner is cleared in the same way, so that no empty ScannerInstance
                // element is written.
                if (this.ScannerInstance.Devices == null || this.ScannerInstance.Devices.Count == 0)
                {
                    this.ScannerInstance = null;
                }
            }
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Initialize must have run first; otherwise all three sections are null and only an empty
        /// Driver element with its schema attribute is written.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Driver");
            writer.WriteAttributeString(
                "xsi",
                "noNamespaceSchemaLocation",
                "http://www.w3.org/2001/XMLSchema-instance",
                "/Roboter/Config/System/Common/Schemes/EIPIODriver.xsd");

            if (this.Version != null)
            {
                this.Version.WriteXml(writer);
            }

            if (this.AdapterInstance != null)
            {
                this.AdapterInstance.WriteXml(writer);
            }

            if (this.ScannerInstance != null)
            {
                this.ScannerInstance.WriteXml(writer);
            }

            writer.WriteEndElement(); // /EipioDriverRoot
        }
    }
}
