using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// A single optional child element seen through its typed view; null when absent. Setting replaces the child, a new
    /// child is placed by the insert action.
    /// </summary>
    public class XElementReference<T> where T : ITypedXElement
    {
        private readonly XElement parent;
        private readonly XName name;
        private readonly Func<XElement, T> create;
        private readonly Action<XElement, XElement> insert;

        public XElementReference(XElement parent, XName name, Func<XElement, T> create, Action<XElement, XElement> insert)
        {
            this.parent = parent;
            this.name = name;
            this.create = create;
            this.insert = insert;
        }

        public T Value
        {
            get
            {
                var child = this.parent.Element(this.name);
                return child == null ? default(T) : this.create(child);
            }

            set
            {
                this.parent.Element(this.name)?.Remove();
                if (value != null)
                {
                    this.insert(this.parent, value.Element);
                }
            }
        }

        /// <summary>Replaces the child by a new empty element of the reference's name and returns its view.</summary>
        public T Create()
        {
            var value = this.create(new XElement(this.name));
            this.Value = value;
            return value;
        }
    }
}
