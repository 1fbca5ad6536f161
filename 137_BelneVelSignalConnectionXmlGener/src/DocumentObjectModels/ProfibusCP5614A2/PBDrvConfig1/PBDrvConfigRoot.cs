/*
 * Entry point of the Profibus driver configuration document. Initialize checks its arguments, sets
 * the bus name, root version and Version element, and builds CommonSettings and the
 * DriverInstances tree from the single communication DTM proxy. WriteXml then writes a Driver
 * element with the schema location, busName and landaliaVersion attributes, followed by each
 * non-null child. Initialize must run first, because WriteXml reads the values it sets.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.Dtms.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    /// <summary>
    /// root dom
    /// </summary>
    internal class PBDrvConfigRoot : IConfigurationDom, IXmlSerializable
    {

        #region private members

        internal string BusName { get; set; }

        internal CommonSettings CommonSettings { get; set; }

        internal DriverInstances DriverInstances { get; set; }

        internal uint LandaliaVersion { get; set; }

        internal Version Version { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null) { throw new ArgumentNullException("context"); }
            // The as-cast turns a target of the wrong type into null, so a null target and a
            // non-proxy target both end in the same ArgumentNullException.
            IDtmProxy dtmProxy = target as IDtmProxy;
            if (dtmProxy == null) { throw new ArgumentNullException("target"); }
            
            //set needed members for dom
            BusName = "Profibus";
            // Written as the root's landaliaVersion attribute. The instance elements write their
            // own value of 1.
            LandaliaVersion = 3;
            // CommonSettings takes only the proxy, while DriverInstances also needs the context,
            // which it uses to look up signals for the Swap elements.
            Version = new Version(string.Empty, string.Empty, 100);
            CommonSettings = new CommonSettings(dtmProxy);
            DriverInstances = new DriverInstances(context, dtmProxy);
        }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            //namespace
            writer.WriteStartElement("Driver");
            // This is written right after the start tag because every attribute, including this
            // one, busName and landaliaVersion, must come before the first child element.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/PBDrvConfig.xsd");
            //attributes
            writer.WriteStartAttribute("busName");
            writer.WriteValue(BusName);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(LandaliaVersion);
            writer.WriteEndAttribute();
            //sub-elements
            if (Version != null) { Version.WriteXml(writer); }
            if (CommonSettings != null) { CommonSettings.WriteXml(writer); }
            if (DriverInstances != null) { DriverInstances.WriteXml(writer); }
            //namespace
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation
    }
}
