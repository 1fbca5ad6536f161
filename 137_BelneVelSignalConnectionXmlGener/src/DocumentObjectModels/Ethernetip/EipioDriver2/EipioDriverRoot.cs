/*
 * Root of the second driver layout for one DTM. It follows the first layout's root but records a
 * version built with 200 and uses this namespace's adapter, whose local slaves are safety-aware.
 * It reuses the EipioDriver1 scanner, so its device and swap output match the first layout's.
 * Initialize drops an adapter without local slaves and a scanner without devices, and WriteXml
 * writes whatever remains after the Driver element's schema attribute.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver1;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver2
{
    internal class EipioDriverRoot : IConfigurationDom, IXmlSerializable
    {
        /// <summary>
        /// Resolves to EipioDriver2.AdapterInstance, since the current namespace is searched before
        /// the imported EipioDriver1 namespace.
        /// </summary>
        internal AdapterInstance AdapterInstance { get; set; }

        internal Version Version { get; set; }

        internal EipioDriver1.ScannerInstance ScannerInstance { get; set; }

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

            this.Version = new Version(string.Empty, string.Empty, 200);
            IDtmProxy dtmProxy = (IDtmProxy)target;

            this.AdapterInstance = new AdapterInstance(context, dtmProxy);
            if (this.AdapterInstance != null)
            {
                if (this.AdapterInstance.LocalSlaves == null || this.AdapterInstance.LocalSlaves.Count == 0)
                {
                    this.AdapterInstance = null;
                }
            }

            this.ScannerInstance = new EipioDriver1.ScannerInstance(context, dtmProxy);
            if (this.ScannerInstance != null)
            {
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
        /// Initialize must have run first; otherwise only an empty Driver element with its schema
        /// attribute is written.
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
