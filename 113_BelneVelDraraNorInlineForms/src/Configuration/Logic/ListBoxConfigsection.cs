namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// Root of VwLogicConfig.xml: the list boxes the logic inline forms select from.
    /// </summary>
    [XmlRoot("Configsection", Namespace = "", IsNullable = false)]
    public class ListBoxConfigsection
    {
        [XmlElement("Dropdown")]
        public ConfigsectionDropdown[] Dropdown { get; set; } = new ConfigsectionDropdown[0];
    }
}
