/*
 * Builds and writes the XML for the oldest gateway configuration format; it only writes, and
 * reading is not supported at any level. EcatPbmGatewayRoot.Initialize sets a fixed
 * landaliaVersion and builds SysX44PbMaster1. That builds OptionalPbSlaveList, which asks
 * Slave.CreateSlaves for one Slave per inactive device setting of the gateway DTM behind the
 * proxy. WriteXml then walks the same chain top-down, each level opening its element, writing its
 * children and closing it. All data is captured at construction, so later DTM changes appear only
 * after Initialize runs again.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profibus.EcatPbmGateway1
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Syritia;
    using Syritia.Fdt.Container;

    using BelneVel.Dtms.Common.Interfaces.Profibus;
    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// Wraps the slaves in an OptionalPBSlaveList element; the list is filled once, in the
    /// constructor, from the proxy.
    /// </summary>
    internal class OptionalPbSlaveList : IXmlSerializable
    {
        internal OptionalPbSlaveList(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            this.Slaves = Slave.CreateSlaves(context, dtmProxy);
        }

        #region Properties

        internal List<Slave> Slaves { get; set; }

        #endregion

        #region Methods Overrides

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Example: with inactive devices 3 and 7 this writes <OptionalPBSlaveList><Slave
            // StationAddr="3" /><Slave StationAddr="7" /></OptionalPBSlaveList>; with none, the
            // element is still written, empty.
            writer.WriteStartElement("OptionalPBSlaveList");

            // This check only matters if Slaves is reassigned after construction, since
            // CreateSlaves always returns a list.
            if (this.Slaves != null)
            {
                foreach (var slave in this.Slaves)
                {
                    slave.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        #endregion
    }

    /// <summary>
    /// One optional slave, identified only by DeviceId; the private constructor means instances
    /// come only from CreateSlaves.
    /// </summary>
    internal class Slave : IXmlSerializable
    {
        private Slave(ushort deviceId)
        {
            this.DeviceId = deviceId;
        }

        #region Properties

        internal ushort DeviceId { get; set; }

        #endregion

        #region Methods Overrides

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Slave");

            // DeviceId goes out under the attribute name StationAddr as an unsigned number, for
            // example StationAddr="12".
            writer.WriteStartAttribute("StationAddr");
            writer.WriteValue(this.DeviceId);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }

        #endregion

        #region Methods

        internal static List<Slave> CreateSlaves(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            var slaves = new List<Slave>();

            // The proxy must also be an IProjectNode whose EncapsulatedObject is the gateway DTM;
            // otherwise an InvalidCastException is thrown here before any slave is created.
            var ecatPbmGatewayDtm = (IEtherCatProfibusMasterGatewayDtm)((IProjectNode)dtmProxy).EncapsulatedObject;

            // Slaves keep the order in which DeviceSettings.Values enumerates them.
            foreach (var deviceSetting in ecatPbmGatewayDtm.DeviceSettings.Values)
            {
                // Only devices whose IsActive is false are listed, so a gateway with every device
                // active yields an empty list, not null.
                if (!deviceSetting.IsActive)
                {
                    slaves.Add(new Slave(deviceSetting.DeviceId));
                }
            }

            return slaves;
        }

        #endregion
    }

    internal class SysX44PbMaster1 : IXmlSerializable
    {
        internal SysX44PbMaster1(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            this.OptionalPbSlaveList = new OptionalPbSlaveList(context, dtmProxy);
        }

        #region Properties

        internal OptionalPbSlaveList OptionalPbSlaveList { get; set; }

        #endregion

        #region Methods Overrides

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // In this format the master element's only child is the optional slave list.
            writer.WriteStartElement("SYS-X44_PB-Master1");

            if (this.OptionalPbSlaveList != null)
            {
                this.OptionalPbSlaveList.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }

    /// <summary>
    /// Oldest format: only the landaliaVersion attribute and the master element, with no Version
    /// element.
    /// </summary>
    internal class EcatPbmGatewayRoot : IConfigurationDom
    {
        #region Properties

        /// <summary>
        /// Written as the landaliaVersion attribute; Initialize sets it to 1.
        /// </summary>
        internal uint LandaliaVersion { get; set; }

        internal SysX44PbMaster1 SysX44PbMaster1 { get; set; }

        #endregion

        #region Methods Overrides

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Must run before WriteXml; without it both properties keep their defaults, so WriteXml
        /// emits the root with landaliaVersion 0 and no master element.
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

            // A target that is not an IDtmProxy throws InvalidCastException here, after
            // LandaliaVersion has already been set.
            var proxy = (IDtmProxy)target;
            this.SysX44PbMaster1 = new SysX44PbMaster1(context, proxy);
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ECat_PBM_Gateway");
            // Declares the schema location through the standard xsi noNamespaceSchemaLocation
            // attribute, which also binds the xsi prefix on the root element.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/ecat_PBM_Gateway.xsd");
            
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(this.LandaliaVersion);
            writer.WriteEndAttribute();

            if (this.SysX44PbMaster1 != null)
            {
                this.SysX44PbMaster1.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
