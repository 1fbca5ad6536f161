/*
 * Wraps an Axis element of the dynamic motion mode. It reads a Number attribute as a nullable
 * ulong and exposes optional Gear and Motor children. All three constructors end in the XElement
 * one, which sets up the references. Gear is inserted first, and Motor's callback passes the Gear
 * name, so Motor is positioned relative to Gear. CreateGear and CreateMotor delegate to those
 * references.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class DynamicAxisElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<ulong> number;
        private readonly XElementReference<DynamicGearElement> gear;
        private readonly XElementReference<DynamicMotorElement> motor;

        /// <summary>
        /// A literal is used because removing "Element" from the class name would give
        /// "DynamicAxis". EcoAxisElement uses the same "Axis" name.
        /// </summary>
        public DynamicAxisElement()
            : this(MotionModesDocument.DefaultNamespace + "Axis")
        { }

        public DynamicAxisElement(XName name)
            : this(new XElement(name))
        { }

        public DynamicAxisElement(XElement element) : base(element)
        {
            // Number is unsigned, so a negative value cannot be assigned.
            number = new XAttributeTypedValueReference<ulong>(Element, nameof(Number));

            var gearElementName = Namespace + nameof(Gear);
            gear = new XElementReference<DynamicGearElement>(Element, gearElementName,
                                                            x => new DynamicGearElement(x),
                                                            (p, e) => p.AddFirst(e));

            var motorElementName = Namespace + nameof(Motor);
            motor = new XElementReference<DynamicMotorElement>(Element, motorElementName,
                                                             x => new DynamicMotorElement(x),
                                                             (p, e) => p.AddAfter(e, gearElementName));
        }

        public ulong? Number
        {
            get => number.Value;
            set => number.Value = value;
        }

        public DynamicGearElement Gear
        {
            get => gear.Value;
            set => gear.Value = value;
        }

        public DynamicMotorElement Motor
        {
            get => motor.Value;
            set => motor.Value = value;
        }

        public DynamicGearElement CreateGear()
        {
            return gear.Create();
        }

        public DynamicMotorElement CreateMotor()
        {
            return motor.Create();
        }
    }
}
