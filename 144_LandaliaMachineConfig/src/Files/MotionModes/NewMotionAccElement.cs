/*
 * Wraps a NewMotionAcc element whose one value, the CP acceleration, is stored in the
 * CPAcceleration attribute and exposed as a nullable double through a typed attribute reference.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    public class NewMotionAccElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<double> cpAcceleration;

        public NewMotionAccElement()
            : this(MotionModesDocument.DefaultNamespace + "NewMotionAcc")
        {
        }

        public NewMotionAccElement(XName name)
            : this(new XElement(name))
        {
        }

        public NewMotionAccElement(XElement element)
            : base(element)
        {
            // XML names are case-sensitive, so the attribute must be looked up as CPAcceleration
            // exactly, spelled unlike the property.
            cpAcceleration = new XAttributeTypedValueReference<double>(Element, "CPAcceleration");
        }

        public double? CpAcceleration
        {
            get
            {
                return cpAcceleration.Value;
            }
            set
            {
                cpAcceleration.Value = value;
            }
        }
    }
}
