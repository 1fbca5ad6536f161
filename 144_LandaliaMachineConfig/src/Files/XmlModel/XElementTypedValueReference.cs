using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// The typed value held as text of a child element; null when the child is absent.
    /// </summary>
    public class XElementTypedValueReference<T> where T : struct
    {
        private readonly XElementValueReference text;

        public XElementTypedValueReference(XElement parent, XName name, Action<XElement, XElement> insert)
        {
            this.text = new XElementValueReference(parent, name, insert);
        }

        public T? Value
        {
            get
            {
                var value = this.text.Value;
                return value == null ? null : XmlValueConverter.Parse<T>(value);
            }

            set => this.text.Value = value.HasValue ? XmlValueConverter.Format(value.Value) : null;
        }
    }
}
