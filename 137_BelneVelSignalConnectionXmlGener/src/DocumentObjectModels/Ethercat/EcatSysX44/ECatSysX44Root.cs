using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatSysX44
{
    /// <summary>
    /// Root of the ECat_SYS_X44 file. It combines the version header, the stack options of the
    /// EtherCAT stack at the root, and the gateway settings of the DTM tree.
    /// </summary>
    internal class ECatSysX44Root : IConfigurationDom, IXmlSerializable, IDataPreventer
    {
        #region Public Methods
        private const int MaxGatewayBusInstances = 15;

        /// <summary>
        /// Both arguments are required. target must be an IDtmProxy whose EncapsulatedObject is an
        /// IEtherCatStack, otherwise a cast throws InvalidCastException. The version text has the
        /// form "LANDALIA &lt;controller type&gt; V&lt;firmware&gt;".
        /// </summary>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // $MCR_VERSION version number
            this.LandaliaVersion = 1;

            // construct ESTORE formatted version string
            var root = (IDtmProxy)target;
            var firmwareVersionString = root.FirmwareVersion();
            var controllerTypeName = root.ControllerType();
            this.Version = new Version(string.Empty, "LANDALIA " + controllerTypeName + " V" + firmwareVersionString, 100);

            // get object for predefined registry settings that are applied when an ECAT device is configured.
            // note: for the current approach there will only be one file for all devices.
            var ecatStackOptions = ((IEtherCatStack)root.EncapsulatedObject).GetStackOptions();
            
            this.EtherCatStackOptions = new ECatStackOptions(ecatStackOptions);
            
            // ECatIODriver walks the whole tree in its constructor, so the count is complete when
            // it is checked below.
            this.EtherCatIODriver = new ECatIODriver(root);

            // Up to MaxGatewayBusInstances (15) gateway bus instances are allowed, and 16 throws.
            // The properties set before the throw keep their values.
            if (EtherCatIODriver.BusInstancesCount > MaxGatewayBusInstances)
            {
                throw new XmlGenerationException($"The bus instances of gateways has overexceeded the allowed maximum number of {MaxGatewayBusInstances}.");
            }
        }

        /// <summary>
        /// Must run after Initialize, because EtherCatStackOptions is null before that. The
        /// imported values take effect on the next WriteXml.
        /// </summary>
        public void ImportData(IDeviceController deviceController, string fileName) 
        {
            this.EtherCatStackOptions.ImportData(deviceController, fileName);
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
        #endregion

        #region Properties
        internal ECatIODriver EtherCatIODriver
        {
            get;
            private set;
        }

        internal ECatStackOptions EtherCatStackOptions
        {
            get;
            private set;
        }

        /// <summary>
        /// snc_VERSION number
        /// </summary>
        internal uint LandaliaVersion { get; set; }

        /// <summary>
        /// Version is added automatically to headers in the KRC XML files.
        /// </summary>
        internal Version Version { get; set; }
        #endregion

        #region ReadXml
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
        #endregion

        #region WriteXml
        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer"></param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ECat_SYS_X44");

            SerializerHelper.WriteAttribute(writer, "landaliaVersion", this.LandaliaVersion);

            // on ProCtrl xml files are never exported with FDTNamespace, 
            // but landaliaVersion is only allowed for SYS_X44 elements.
            // And setting noNamespaceSchemaLocation is required to pass XSD validation
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", @"../../System/Common/Schemes/ECAT_SYS_X44.xsd");

            // Elements are written in the order Version, stack options, IO driver. The stack
            // options write an XML comment just before their own element.
            this.Version.WriteXml(writer);
            this.EtherCatStackOptions.WriteXml(writer);
            this.EtherCatIODriver.WriteXml(writer);

            writer.WriteEndElement();
        }
        #endregion
    }

}
