/*
 * Writes the document's root EtherCATConfig element with its Version attribute and the Config
 * subtree, so one call emits the whole network configuration; Config must be set.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class EtherCatNetworkInformationRoot : IXmlWritable
    {
        #region Properties

        public string Version { get; set; }

        public Config Config { get; set; }

        #endregion Properties

        #region IXmlWritable

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EtherCATConfig");
            SerializerHelper.WriteAttribute(writer, "Version", Version);
            // Binds the xsi prefix to the XML Schema instance namespace and sets
            // noNamespaceSchemaLocation, which tells validators which schema file describes this
            // unqualified vocabulary.
            SerializerHelper.WriteAttribute(writer, "xsi", "noNamespaceSchemaLocation",
                                      "http://www.w3.org/2001/XMLSchema-instance",
                                      "/Roboter/Config/System/Common/Schemes/EtherCATConfig.xsd");
            Config.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion IXmlWritable
    }
}
