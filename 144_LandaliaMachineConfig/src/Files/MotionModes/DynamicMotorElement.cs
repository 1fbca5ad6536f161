/*
 * Wraps a Motor element whose only modelled content is an optional DynamicLimits child. The
 * XElement constructor builds the child reference, the property gets and sets through it, and
 * CreateDynamicLimits has it make a new child.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class DynamicMotorElement : XElementBase
    {
        private readonly XElementReference<DynamicLimitsElement> dynamicLimits;

        /// <summary>
        /// "Motor" is a literal because the class name without "Element" would be "DynamicMotor".
        /// </summary>
        public DynamicMotorElement()
            : this(MotionModesDocument.DefaultNamespace + "Motor")
        { }

        public DynamicMotorElement(XName name)
            : this(new XElement(name))
        { }

        public DynamicMotorElement(XElement element) : base(element)
        {
            var dynamicLimitsElementName = Namespace + nameof(DynamicLimits);
            // DynamicLimits is the only modelled child, so it is simply inserted first.
            dynamicLimits = new XElementReference<DynamicLimitsElement>(Element, dynamicLimitsElementName,
                                                                        x => new DynamicLimitsElement(x),
                                                                        (p, e) => p.AddFirst(e));
        }

        public DynamicLimitsElement DynamicLimits
        {
            get => dynamicLimits.Value;
            set => dynamicLimits.Value = value;
        }

        public DynamicLimitsElement CreateDynamicLimits()
        {
            return dynamicLimits.Create();
        }
    }
}
