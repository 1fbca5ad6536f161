using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// The typed value of one attribute of an element; null when the attribute is absent, setting null removes it.
    /// </summary>
    public class XAttributeTypedValueReference<T> where T : struct
    {
        private readonly XElement element;
        private readonly XName name;

        public XAttributeTypedValueReference(XElement element, XName name)
        {
            this.element = element;
            this.name = name;
        }

        public T? Value
        {
            get
            {
                var attribute = this.element.Attribute(this.name);
                return attribute == null ? null : XmlValueConverter.Parse<T>(attribute.Value);
            }

            set => this.element.SetAttributeValue(this.name, value.HasValue ? XmlValueConverter.Format(value.Value) : null);
        }
    }
}
