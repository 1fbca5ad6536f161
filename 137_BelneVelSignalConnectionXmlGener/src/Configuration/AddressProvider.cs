/*
 * Serializable entry that pairs a name attribute with a list of Product rules; the fieldbus
 * lookups match those rules against a controller's firmware version and product class.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class AddressProvider
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlArray("Products")]
        [XmlArrayItem("Product")]
        public Collection<BelneVel.SignalConnection.Common.Configuration.Product> Products { get; set; }
    }
}
