/*
 * Root of the PROFIBUS CP driver configuration document. Initialize checks its inputs and builds
 * the object tree from a communication DTM, and WriteXml serialises it as a Driver element holding
 * Version, CommonSettings and DriverInstances, the last of which carries the master and slave
 * instances. Initialize must run before WriteXml; until then the child objects are null and are
 * skipped.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class PBDrvConfigRoot : IConfigurationDom, IXmlSerializable
    {
        #region Externals

        [XmlAttribute(DataType = "hexBinary")]
        internal string BusName { get; set; }

        [XmlIgnore]
        internal CommonSettings CommonSettings { get; set; }

        [XmlIgnore]
        internal DriverInstances DriverInstances { get; set; }

        [XmlAttribute(DataType = "unsignedByte")]
        internal uint LandaliaVersion { get; set; }

        [XmlIgnore]
        internal Version Version { get; set; }
        #endregion

        #region IXmlSerializableMembers

        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Initializing the dom
        /// </summary>
        /// <param name="context">Xml generation Context</param>
        /// <param name="target">IDtmProxy Object</param>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            // A null target and a target of any other type both fail this pattern and raise the
            // same exception; the matched variable is the DTM every child object reads.
            if (!(target is IDtmProxy communicationDtm))
                throw new ArgumentNullException(nameof(target));

            // Fixed values: busName is always Profibus, landaliaVersion 3, and the Version element
            // carries 100; only CommonSettings and DriverInstances depend on the DTM.
            BusName = "Profibus";
            LandaliaVersion = 3;
            Version = new Version(string.Empty, string.Empty, 100);
            CommonSettings = new CommonSettings(communicationDtm);
            DriverInstances = new DriverInstances(context, communicationDtm);
        }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Driver");
            // The schema location attribute comes before busName and landaliaVersion.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance",
                "/Roboter/Config/System/Common/Schemes/PBDrvConfig.xsd");

            #region Attributes

            writer.WriteStartAttribute("busName");
            writer.WriteValue(BusName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();
            #endregion

            #region Elements

            // Version, CommonSettings and DriverInstances are written in this order, each as its
            // own element nested inside Driver.
            if (Version != null)
                Version.WriteXml(writer);

            if (CommonSettings != null)
                CommonSettings.WriteXml(writer);

            if (DriverInstances != null)
                DriverInstances.WriteXml(writer);
            #endregion

            writer.WriteEndElement();
        }
        #endregion
    }
}
