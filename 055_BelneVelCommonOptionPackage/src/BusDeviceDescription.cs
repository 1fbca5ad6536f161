using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Definition of the class BusDeviceDescription.
    /// </summary>
    [XmlRootAttribute("BusDeviceDescription")]
    public class BusDeviceDescription : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Property for the name of the bus of device description.
        /// </summary>
        [XmlAttributeAttribute()]
        [DefaultValue("")]
        [Description("Property for name of the bus of device description.")]
        [Category("General")]
        public string Name { get; set; }

        /// <summary>
        /// Property for the document types of the bus of device description.
        /// </summary>
        [XmlAttributeAttribute()]
        [DefaultValue("")]
        [Description("Property for DocumentTypes of the bus of device description.")]
        [Category("General")]
        public string DocumentTypes { get; set; }
    }
}
