/*
 * Wraps an Info element, named Info in the default namespace when built empty, and exposes its
 * Version attribute as a plain string rather than a parsed version.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class InfoElement : XElementBase
    {
        private readonly XAttributeValueReference version;

        public InfoElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(InfoElement).Replace(nameof(Element), ""))
        { }

        public InfoElement(XName name)
            : this(new XElement(name))
        { }

        public InfoElement(XElement element) : base(element)
        {
            // nameof(Version) gives the attribute name "Version".
            version = new XAttributeValueReference(Element, nameof(Version));
        }

        public string Version
        {
            get => version.Value;
            set => version.Value = value;
        }
    }
}
