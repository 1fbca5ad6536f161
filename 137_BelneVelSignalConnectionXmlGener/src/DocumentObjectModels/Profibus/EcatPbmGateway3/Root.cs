/*
 * Writes the newest gateway configuration format: the root holds a Version element followed by a
 * master element. The master's children are the first format's optional slave list and an Options
 * element carrying the ADS activation flag. Initialize builds Version and the master, whose
 * constructor in turn builds the slave list and Options from the same proxy, and WriteXml walks
 * that tree top-down. Unlike the two older roots, no landaliaVersion attribute is written. Reading
 * is not supported at any level.
 */
using System;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profibus.EcatPbmGateway3
{
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Syritia.Fdt.Container;

    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// Root of the newest gateway format: a Version element and a master element that carries both
    /// the optional slave list and the Options element, with no landaliaVersion attribute.
    /// </summary>
    internal class EcatPbmGatewayRoot : IConfigurationDom
    {
        #region Properties

        internal SysX44PbMaster1 SysX44PbMaster1 { get; set; }

        internal Version Version { get; set; }

        #endregion

        #region Methods Overrides

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Must run before WriteXml; otherwise both properties are null and only the bare root
        /// element with its schema attribute is written. Null arguments are rejected before
        /// anything is assigned.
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

            this.Version = new Version(string.Empty, string.Empty, 100);

            IDtmProxy proxy = (IDtmProxy)target;
            // A target that is not an IDtmProxy throws InvalidCastException here, after Version
            // has already been replaced.
            this.SysX44PbMaster1 = new SysX44PbMaster1(context, proxy);
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ECat_PBM_Gateway");
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/ecat_PBM_Gateway.xsd");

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

    /// <summary>
    /// Holds the ADS activation flag, read once from the proxy at construction and later written as
    /// the ActivateADS attribute.
    /// </summary>
    internal class Options : IXmlSerializable
    {
        internal Options(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            this.ActivateAds = dtmProxy.GetActivateAds();
        }

        internal bool ActivateAds { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Options");

            // XmlWriter writes a bool in XML form, so the output is ActivateADS="true" or
            // ActivateADS="false".
            writer.WriteStartAttribute("ActivateADS");
            writer.WriteValue(this.ActivateAds);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }
    }

    internal class SysX44PbMaster1 : IXmlSerializable
    {
        internal SysX44PbMaster1(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            // Both children come from the same proxy. If its encapsulated object is not the
            // expected gateway DTM, building the slave list throws, and Options is never built.
            this.OptionalPbSlaveList = new EcatPbmGateway1.OptionalPbSlaveList(context, dtmProxy);
            this.Options = new Options(context, dtmProxy);
        }

        #region Properties

        internal EcatPbmGateway1.OptionalPbSlaveList OptionalPbSlaveList { get; set; }

        internal Options Options { get; set; }

        #endregion

        #region Methods Overrides

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SYS-X44_PB-Master1");

            // The order is fixed, with the slave list before Options, giving for example
            // <SYS-X44_PB-Master1><OptionalPBSlaveList>...</OptionalPBSlaveList><Options
            // ActivateADS="false" /></SYS-X44_PB-Master1>.
            if (this.OptionalPbSlaveList != null)
            {
                this.OptionalPbSlaveList.WriteXml(writer);
            }

            if (this.Options != null)
            {
                this.Options.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
