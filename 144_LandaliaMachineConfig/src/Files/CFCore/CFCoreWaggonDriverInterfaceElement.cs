/*
 * Wraps one interface entry, an element of any name, exposing that name plus its Channel and Index
 * attributes as signed 16-bit numbers read on each access.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using System.Diagnostics;
    using Landalia.MachineConfig.Tools;
    using System.Xml.Linq;

    [DebuggerDisplay("{element}")]
    public class CFCoreWaggonDriverInterfaceElement
    {
        private readonly XElement element;

        /// <summary>
        /// Creates a new parentless element with the given name and no attributes, then defers to
        /// the element constructor.
        /// </summary>
        public CFCoreWaggonDriverInterfaceElement(string name)
            : this(new XElement(name))
        {
        }

        public CFCoreWaggonDriverInterfaceElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public string Name => element.Name.LocalName;

        public short Channel => element.GetAttributeValue<short>("Channel");

        public short Index => element.GetAttributeValue<short>("Index");

        public XElement ToXElement()
        {
            return element;
        }
    }
}
