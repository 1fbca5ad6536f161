/*
 * Wraps a MotionModePath section. It holds a Supported flag as a nullable bool, three optional
 * children (NewMotionAcc, NewMotionFlt and SpecialControl), and a collection of Axis children
 * wrapped as PathAxisElement. All constructors end in the XElement one, which builds one reference
 * or sequence per child. Each gets a factory that wraps the found XElement and an insertion
 * callback that names every earlier sibling. This gives the order NewMotionAcc, NewMotionFlt,
 * SpecialControl, then axes. The properties read and write through the references, and the Create
 * methods ask them for new children.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class MotionModePathElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<bool> supported;
        private readonly XElementReference<NewMotionAccElement> newMotionAcc;
        private readonly XElementReference<NewMotionFltElement> newMotionFlt;
        private readonly XElementReference<SpecialControlElement> specialControl;
        private readonly XElementSequence<PathAxisElement> axes;

        public MotionModePathElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(MotionModePathElement).Replace(nameof(Element), ""))
        { }

        public MotionModePathElement(XName name)
            : this(new XElement(name))
        { }

        public MotionModePathElement(XElement element) : base(element)
        {
            supported = new XAttributeTypedValueReference<bool>(Element, nameof(Supported));

            var newMotionAccElementName = Namespace + nameof(NewMotionAcc);
            // NewMotionAcc heads the order, so its callback only needs AddFirst.
            newMotionAcc = new XElementReference<NewMotionAccElement>(Element, newMotionAccElementName,
                                                                      x => new NewMotionAccElement(x),
                                                                      (p, e) => p.AddFirst(e));

            var newMotionFltElementName = Namespace + nameof(NewMotionFlt);
            newMotionFlt = new XElementReference<NewMotionFltElement>(Element, newMotionFltElementName,
                                                                      x => new NewMotionFltElement(x),
                                                                      (p, e) => p.AddAfter(e, newMotionAccElementName));
            var specialControlElementName = Namespace + nameof(SpecialControl);
            // SpecialControl's callback lists both NewMotionAcc and NewMotionFlt, not only the
            // sibling directly before it.
            specialControl = new XElementReference<SpecialControlElement>(Element, specialControlElementName,
                                                                          x => new SpecialControlElement(x),
                                                                          (p, e) => p.AddAfter(e, newMotionAccElementName, newMotionFltElementName));

            var axisElementName = Namespace + "Axis";
            // The axes' callback lists all three optional children that come before them. The name
            // is the literal "Axis" because the property is called Axes.
            axes = new XElementSequence<PathAxisElement>(Element, axisElementName,
                                                         x => new PathAxisElement(x),
                                                         (p, e) => p.AddAfter(e, newMotionAccElementName, newMotionFltElementName, specialControlElementName));
        }

        public bool? Supported
        {
            get => supported.Value;
            set => supported.Value = value;
        }

        public NewMotionAccElement NewMotionAcc
        {
            get => newMotionAcc.Value;
            set => newMotionAcc.Value = value;
        }

        public NewMotionFltElement NewMotionFlt
        {
            get => newMotionFlt.Value;
            set => newMotionFlt.Value = value;
        }

        public SpecialControlElement SpecialControl
        {
            get => specialControl.Value;
            set => specialControl.Value = value;
        }

        /// <summary>
        /// This returns the sequence itself, so changes made through Axes act on that sequence.
        /// </summary>
        public ICollection<PathAxisElement> Axes => axes;

        public NewMotionAccElement CreateNewMotionAcc()
        {
            return newMotionAcc.Create();
        }

        public NewMotionFltElement CreateNewMotionFlt()
        {
            return newMotionFlt.Create();
        }

        public SpecialControlElement CreateSpecialControl()
        {
            return specialControl.Create();
        }

        /// <summary>
        /// CreateAxis goes through the sequence, so a new axis gets the ordering callback set up in
        /// the constructor.
        /// </summary>
        public PathAxisElement CreateAxis()
        {
            return axes.Create();
        }
    }
}
