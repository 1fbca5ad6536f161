using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// The text of one attribute of an element; null when the attribute is absent, setting null removes it.
    /// </summary>
    public class XAttributeValueReference
    {
        private readonly XElement element;
        private readonly XName name;

        public XAttributeValueReference(XElement element, XName name)
        {
            this.element = element;
            this.name = name;
        }

        public string Value
        {
            get => this.element.Attribute(this.name)?.Value;
            set => this.element.SetAttributeValue(this.name, value);
        }
    }
}
