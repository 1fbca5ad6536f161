/*
 * Serializable communication-DTM class entry that ties DTM identifications and Product version
 * rules to configuration files, default instances and variables. DeviceControllerConfiguration
 * selects one by matching these lists.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class CommunicationDtm
    {
        [XmlElement("ConfigurationFile")]
        public Collection<ConfigurationFile> ConfigurationFiles { get; set; }
        [XmlAttribute("defaultControllerInstance")]
        public string DefaultContollerInstance { get; set; }
        [XmlAttribute("defaultDeviceInstance")]
        public string DeflautDeviceInstace { get; set; }
        [XmlElement("Dtm")]
        public Collection<Dtm> Dtms { get; set; }
        /// <summary>
        /// Read from repeated Variable elements directly under the entry, with no wrapping array
        /// element.
        /// </summary>
        [XmlElement("Variable")]
        public Collection<DtmParameter> Parameter { get; set; }
        [XmlArray("Products")]
        [XmlArrayItem("Product")]
        public Collection<BelneVel.SignalConnection.Common.Configuration.Product> Products { get; set; }
    }
}
