/*
 * One configuration entry that maps the full type name of a shown object to the name of the
 * wrapper type the property grid displays instead. It is serialized as an XML WrapperItem element
 * with the two names as attributes.
 */
using System.Diagnostics;
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid
{
    /// <summary>
    /// Mapping type to wrapper object
    /// </summary>
    [XmlRoot("WrapperItem")]
    [DebuggerDisplay("WrapperType = {WrapperType}")]
    public class PropertyGridWrapper : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Configuration section that WVPropertyGrid.ApplyConfiguration reads to fill its
        /// type-to-wrapper map.
        /// </summary>
        public static string SectionName = "BelneVel.WorkVisualCommonUI.PropertyGridWrappers";

        public PropertyGridWrapper()
        { }

        [XmlAttribute("OriginalType")]
        public string OriginalType { get; set; }

        [XmlAttribute("WrapperType")]
        public string WrapperType { get; set; }
    }
}
