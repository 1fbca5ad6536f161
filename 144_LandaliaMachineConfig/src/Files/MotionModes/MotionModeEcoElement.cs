/*
 * Wraps a MotionModeEco section that holds a Supported flag as a nullable bool and a collection of
 * Axis children wrapped as EcoAxisElement. The XElement constructor sets up both, and CreateAxis
 * asks the sequence for a new axis.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class MotionModeEcoElement : XElementBase
    {
        private readonly XElementSequence<EcoAxisElement> axes;
        private readonly XAttributeTypedValueReference<bool> supported;

        public MotionModeEcoElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(MotionModeEcoElement).Replace(nameof(Element), ""))
        { }

        public MotionModeEcoElement(XName name)
            : this(new XElement(name))
        { }

        public MotionModeEcoElement(XElement element) : base(element)
        {
            supported = new XAttributeTypedValueReference<bool>(Element, nameof(Supported));

            var axisElementName = Namespace + "Axis";
            // There are no other modelled children, so new axes are inserted with AddFirst rather
            // than after a named sibling.
            axes = new XElementSequence<EcoAxisElement>(Element, axisElementName,
                                                        x => new EcoAxisElement(x),
                                                        (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// Axes hands out the sequence itself, not a copy.
        /// </summary>
        public ICollection<EcoAxisElement> Axes => axes;

        public bool? Supported
        {
            get => supported.Value;
            set => supported.Value = value;
        }

        public EcoAxisElement CreateAxis()
        {
            return axes.Create();
        }
    }
}
