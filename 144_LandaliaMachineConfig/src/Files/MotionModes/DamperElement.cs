/*
 * Wraps a Damper element and exposes an optional Adaption child and a Damping number attribute.
 * Each constructor leads into the XElement one, which binds both references to the wrapped
 * element. CreateAdaption asks the child reference to make a new Adaption.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class DamperElement : XElementBase
    {
        private readonly XElementReference<DamperAdaptionElement> adaption;
        private readonly XAttributeTypedValueReference<double> damping;

        /// <summary>
        /// nameof(DamperElement) with "Element" removed gives "Damper", so the default name follows
        /// the class name.
        /// </summary>
        public DamperElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(DamperElement).Replace(nameof(Element), ""))
        { }

        public DamperElement(XName name)
            : this(new XElement(name))
        { }

        public DamperElement(XElement element) : base(element)
        {
            // The insertion callback puts a newly created Adaption as the first child of the
            // damper.
            adaption = new XElementReference<DamperAdaptionElement>(Element, Namespace + nameof(Adaption),
                                                                    x => new DamperAdaptionElement(x),
                                                                    (p, e) => p.AddFirst(e));
            damping = new XAttributeTypedValueReference<double>(Element, nameof(Damping));
        }

        public DamperAdaptionElement Adaption
        {
            get => adaption.Value;
            set => adaption.Value = value;
        }

        public double? Damping
        {
            get => damping.Value;
            set => damping.Value = value;
        }

        public DamperAdaptionElement CreateAdaption()
        {
            return adaption.Create();
        }
    }
}
