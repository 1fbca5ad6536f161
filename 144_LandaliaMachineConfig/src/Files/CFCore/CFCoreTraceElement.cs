/*
 * Wraps a Trace element and reads its Samples attribute as an unsigned 16-bit count, from 0 to
 * 65535, on each access; ToXElement returns the same element.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using Landalia.MachineConfig.Tools;
    using System.Xml.Linq;

    public class CFCoreTraceElement
    {
        private readonly XElement element;

        public CFCoreTraceElement()
        {
            element = new XElement("Trace");
        }

        public CFCoreTraceElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public ushort Samples => element.GetAttributeValue<ushort>("Samples");

        public XElement ToXElement()
        {
            return element;
        }
    }
}
