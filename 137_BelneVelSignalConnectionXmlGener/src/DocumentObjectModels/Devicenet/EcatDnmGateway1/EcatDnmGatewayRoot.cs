/*
 * Builds and writes the ECat_DNM_Gateway XML document for a DeviceNet master gateway DTM.
 * Initialize must run first: it fills Version and a SysX44DnMaster1 subtree, and that subtree's
 * constructor collects slave lists from the proxy's device settings. WriteXml then writes the root
 * element, its schema location attribute and each non-null child. If the proxy does not wrap a
 * DeviceNet master gateway DTM, or WriteXml runs before Initialize, both children stay null and
 * only the root element with its schema attribute is written.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using System.Diagnostics.CodeAnalysis;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common.Interfaces.Devicenet;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Devicenet.EcatDnmGateway1
{
    /// <summary>
    /// root dom
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "instantiated through serialization")]
    public class EcatDnmGatewayRoot : IConfigurationDom, IXmlSerializable
    {
        #region private members

        internal Version Version { get; set; }

        internal SysX44DnMaster1 SysX44DnMaster1 { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null) { throw new ArgumentNullException("context"); }
            if (target == null) { throw new ArgumentNullException("target"); }
            // A target that is not an IDtmProxy throws InvalidCastException here, not
            // ArgumentException.
            IDtmProxy dtmProxy = (IDtmProxy)target;
            if (!(dtmProxy.EncapsulatedObject is IEtherCatDevicenetMasterGatewayDtm)) { return; } //master-gateway-dtm expected, nothing to generate otherwise
            //set needed members for dom
            Version = new Version(string.Empty, "KRC V8.2", 100);
            // This runs only after the type check above, so the cast in Slave.CreateIsActive,
            // which this constructor reaches, succeeds.
            SysX44DnMaster1 = new SysX44DnMaster1(context, dtmProxy);
        }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            //namespace
            writer.WriteStartElement("ECat_DNM_Gateway");
            // Attributes must be written before any child element, so this call has to stay
            // directly after WriteStartElement. XmlWriter declares the xsi prefix for the given
            // namespace by itself.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/ecat_DNM_Gateway.xsd");
            //sub-elements
            if (Version != null) { Version.WriteXml(writer); }
            if (SysX44DnMaster1 != null) { SysX44DnMaster1.WriteXml(writer); }
            //namespace
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
