/*
 * Writes the middle gateway configuration format, reusing the first format's master element and
 * slave list unchanged and adding a Version element between the root attributes and that master.
 * Initialize fills LandaliaVersion, Version and the master from the proxy. WriteXml emits them in
 * the order attribute, Version, master. Reading is not supported.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profibus.EcatPbmGateway2
{
    /// <summary>
    /// Middle format: the landaliaVersion attribute and a Version element before the first format's
    /// master element, which has no Options.
    /// </summary>
    internal class EcatPbmGatewayRoot : IConfigurationDom
    {
        #region Properties

        internal uint LandaliaVersion { get; set; }

        internal EcatPbmGateway1.SysX44PbMaster1 SysX44PbMaster1 { get; set; }

        internal Version Version { get; set; }

        #endregion

        #region Methods Overrides

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Call before WriteXml; both null checks run before any property is set, so a call
        /// rejected for a null argument leaves the object unchanged.
        /// </summary>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            this.LandaliaVersion = 1u;

            this.Version = new Version(string.Empty, string.Empty, 100);

            IDtmProxy proxy = (IDtmProxy)target;
            // The master type comes from the first format, so the slave list written here is
            // identical to that format's.
            this.SysX44PbMaster1 = new EcatPbmGateway1.SysX44PbMaster1(context, proxy);
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ECat_PBM_Gateway");
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/ecat_PBM_Gateway.xsd");
            
            // The landaliaVersion attribute must be written before Version.WriteXml, because
            // XmlWriter cannot add attributes to the root once child content has started.
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(this.LandaliaVersion);
            writer.WriteEndAttribute();

            if (this.Version != null)
            {
                this.Version.WriteXml(writer);
            }

            if (this.SysX44PbMaster1 != null)
            {
                this.SysX44PbMaster1.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
