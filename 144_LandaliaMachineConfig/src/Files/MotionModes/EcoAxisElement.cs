/*
 * Wraps an Axis element of the eco motion mode, holding a Number attribute as a nullable ulong and
 * one optional Scaling child. Every constructor ends in the XElement one, which binds both
 * references, and CreateScaling delegates to the Scaling reference.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class EcoAxisElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<ulong> number;
        private readonly XElementReference<ScalingElement> scaling;

        /// <summary>
        /// This uses the same "Axis" name as DynamicAxisElement. The parent section's sequence, not
        /// the element name, decides which wrapper is used.
        /// </summary>
        public EcoAxisElement()
            : this(MotionModesDocument.DefaultNamespace + "Axis")
        { }

        public EcoAxisElement(XName name)
            : this(new XElement(name))
        { }

        public EcoAxisElement(XElement element) : base(element)
        {
            number = new XAttributeTypedValueReference<ulong>(Element, nameof(Number));

            var scalingElementName = Namespace + nameof(Scaling);
            scaling = new XElementReference<ScalingElement>(Element, scalingElementName,
                                                            x => new ScalingElement(x),
                                                            (p, e) => p.AddFirst(e));
        }

        public ulong? Number
        {
            get => number.Value;
            set => number.Value = value;
        }

        public ScalingElement Scaling
        {
            get => scaling.Value;
            set => scaling.Value = value;
        }

        public ScalingElement CreateScaling()
        {
            return scaling.Create();
        }
    }
}
