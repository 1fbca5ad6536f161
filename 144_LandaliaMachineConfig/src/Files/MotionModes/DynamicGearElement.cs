/*
 * Wraps a Gear element with three optional children: TorqueCharLine, Damper and Spring. Each child
 * is bound through an element reference that has a wrapping factory and an insertion callback. The
 * callbacks encode the order: TorqueCharLine is added first, Damper after TorqueCharLine, and
 * Spring's callback names both earlier siblings. The properties get and set through the
 * references, and the Create methods hand off to them.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class DynamicGearElement : XElementBase
    {
        private readonly XElementReference<TorqueCharLineElement> torqueCharLine;
        private readonly XElementReference<DamperElement> damper;
        private readonly XElementReference<SpringElement> spring;

        /// <summary>
        /// "Gear" is spelled out because the class name without "Element" would be "DynamicGear".
        /// </summary>
        public DynamicGearElement()
            : this(MotionModesDocument.DefaultNamespace + "Gear")
        { }

        public DynamicGearElement(XName name)
            : this(new XElement(name))
        { }

        public DynamicGearElement(XElement element) : base(element)
        {
            var torqueCharLineElementName = Namespace + nameof(TorqueCharLine);
            torqueCharLine = new XElementReference<TorqueCharLineElement>(Element, torqueCharLineElementName,
                                                                          x => new TorqueCharLineElement(x),
                                                                          (p, e) => p.AddFirst(e));
            // Damper's callback names only TorqueCharLine, the one modelled sibling that comes
            // before it.
            var damperElementName = Namespace + nameof(Damper);
            damper = new XElementReference<DamperElement>(Element, damperElementName,
                                                          x => new DamperElement(x),
                                                          (p, e) => p.AddAfter(e, torqueCharLineElementName));

            var springElementName = Namespace + nameof(Spring);
            // Spring's callback lists both TorqueCharLine and Damper, not only the sibling
            // directly before it.
            spring = new XElementReference<SpringElement>(Element, springElementName,
                                                          x => new SpringElement(x),
                                                          (p, e) => p.AddAfter(e, torqueCharLineElementName, damperElementName));
        }

        public TorqueCharLineElement TorqueCharLine
        {
            get => torqueCharLine.Value;
            set => torqueCharLine.Value = value;
        }

        public DamperElement Damper
        {
            get => damper.Value;
            set => damper.Value = value;
        }

        public SpringElement Spring
        {
            get => spring.Value;
            set => spring.Value = value;
        }

        public TorqueCharLineElement CreateTorqueCharLine()
        {
            return torqueCharLine.Create();
        }

        public DamperElement CreateDamper()
        {
            return damper.Create();
        }

        public SpringElement CreateSpring()
        {
            return spring.Create();
        }
    }
}
