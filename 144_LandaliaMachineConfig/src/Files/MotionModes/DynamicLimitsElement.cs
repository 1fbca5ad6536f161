/*
 * Wraps a DynamicLimits element and exposes its single S attribute as a nullable double. The value
 * is bound through a typed attribute reference set up by the XElement constructor, which the other
 * constructors reach.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class DynamicLimitsElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<double> s;

        public DynamicLimitsElement()
            : this(MotionModesDocument.DefaultNamespace + "DynamicLimits")
        { }

        public DynamicLimitsElement(XName name)
            : this(new XElement(name))
        { }

        public DynamicLimitsElement(XElement element) : base(element)
        {
            s = new XAttributeTypedValueReference<double>(Element, nameof(S));
        }

        public double? S
        {
            get => s.Value;
            set => s.Value = value;
        }
    }
}
