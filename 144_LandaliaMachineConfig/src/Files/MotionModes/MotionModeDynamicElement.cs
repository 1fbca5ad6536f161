/*
 * Wraps a MotionModeDynamic section. It holds a Supported flag read as a nullable bool, optional
 * NewMotionFlt and OldMotion children, and any number of Axis children exposed as
 * DynamicAxisElement. The XElement constructor, which the other constructors chain to, builds each
 * reference with a wrapping factory and an insertion callback. The callbacks set the child order:
 * NewMotionFlt first, OldMotion after it, then axes after both. The Create methods ask the
 * matching reference or sequence for a new child.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class MotionModeDynamicElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<bool> supported;
        private readonly XElementReference<NewMotionFltElement> newMotionFlt;
        private readonly XElementReference<OldMotionElement> oldMotion;
        private readonly XElementSequence<DynamicAxisElement> axes;

        public MotionModeDynamicElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(MotionModeDynamicElement).Replace(nameof(Element), ""))
        { }

        public MotionModeDynamicElement(XName name)
            : this(new XElement(name))
        { }

        public MotionModeDynamicElement(XElement element) : base(element)
        {
            supported = new XAttributeTypedValueReference<bool>(Element, nameof(Supported));

            var newMotionFltElementName = Namespace + nameof(NewMotionFlt);
            newMotionFlt = new XElementReference<NewMotionFltElement>(Element, newMotionFltElementName,
                                                                      x => new NewMotionFltElement(x),
                                                                      (p, e) => p.AddFirst(e));

            var oldMotionElementName = Namespace + nameof(OldMotion);
            oldMotion = new XElementReference<OldMotionElement>(Element, oldMotionElementName,
                                                                x => new OldMotionElement(x),
                                                                (p, e) => p.AddAfter(e, newMotionFltElementName));

            // Axis is a literal name because no property is named Axis; the collection property is
            // Axes.
            var axisElementName = Namespace + "Axis";
            // Every axis here is wrapped as a DynamicAxisElement, so this parent, not the element
            // name, chooses between the dynamic and eco axis wrappers.
            axes = new XElementSequence<DynamicAxisElement>(Element, axisElementName,
                                                            x => new DynamicAxisElement(x),
                                                            (p, e) => p.AddAfter(e, newMotionFltElementName, oldMotionElementName));
        }

        public bool? Supported
        {
            get => supported.Value;
            set => supported.Value = value;
        }

        public NewMotionFltElement NewMotionFlt
        {
            get => newMotionFlt.Value;
            set => newMotionFlt.Value = value;
        }

        public OldMotionElement OldMotion
        {
            get => oldMotion.Value;
            set => oldMotion.Value = value;
        }

        /// <summary>
        /// Axes returns the live sequence, so adding to or removing from Axes acts on it directly.
        /// </summary>
        public ICollection<DynamicAxisElement> Axes => axes;

        public NewMotionFltElement CreateNewMotionFlt()
        {
            return newMotionFlt.Create();
        }

        public OldMotionElement CreateOldMotion()
        {
            return oldMotion.Create();
        }

        public DynamicAxisElement CreateAxis()
        {
            return axes.Create();
        }
    }
}
