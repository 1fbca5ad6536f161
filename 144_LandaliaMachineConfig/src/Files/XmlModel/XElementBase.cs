using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Base of the typed views over an XML element; the view holds no state of its own, all values live in <see cref="Element"/>.
    /// </summary>
    public abstract class XElementBase : ITypedXElement
    {
        protected XElementBase(XElement element)
        {
            this.Element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public XElement Element { get; }

        public XNamespace Namespace => this.Element.Name.Namespace;
    }
}
