using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// The text of a child element; null when the child is absent, setting null removes it. A new child is placed by the insert action.
    /// </summary>
    public class XElementValueReference
    {
        private readonly XElement parent;
        private readonly XName name;
        private readonly Action<XElement, XElement> insert;

        public XElementValueReference(XElement parent, XName name, Action<XElement, XElement> insert)
        {
            this.parent = parent;
            this.name = name;
            this.insert = insert;
        }

        public string Value
        {
            get => this.parent.Element(this.name)?.Value;
            set
            {
                var child = this.parent.Element(this.name);
                if (value == null)
                {
                    child?.Remove();
                }
                else if (child != null)
                {
                    child.Value = value;
                }
                else
                {
                    this.insert(this.parent, new XElement(this.name, value));
                }
            }
        }
    }
}
