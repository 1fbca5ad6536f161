namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// One list box of VwLogicConfig.xml, named by its type.
    /// </summary>
    public class ConfigsectionDropdown
    {
        [XmlAttribute]
        public string Type { get; set; }

        [XmlElement("Element")]
        public ConfigsectionDropdownElement[] Element { get; set; }
    }
}
