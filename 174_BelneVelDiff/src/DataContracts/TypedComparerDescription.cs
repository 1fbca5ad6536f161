/*
 * An XML-serializable configuration list item, with root element TypedComparer, that holds a type
 * name in its Type attribute.
 */
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.Diff.DataContracts
{
    [XmlRoot("TypedComparer")]
    public class TypedComparerDescription : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        public string Type { get; set; }
    }
}
