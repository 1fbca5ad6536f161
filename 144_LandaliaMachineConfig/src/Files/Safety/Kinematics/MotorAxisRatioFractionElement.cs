/*
 * Typed wrapper that gives the motorAxisRatio element the fraction handling of
 * BaseFractionElement.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class MotorAxisRatioFractionElement : BaseFractionElement
    {
        /// <summary>
        /// Uses the kinematics document's default namespace for the element name.
        /// </summary>
        public MotorAxisRatioFractionElement()
            : this(KinematicsDocument.DefaultNamespace + "motorAxisRatio")
        {
        }

        public MotorAxisRatioFractionElement(XName name)
            : this(new XElement(name))
        {
        }

        public MotorAxisRatioFractionElement(XElement element)
            : base(element)
        {
        }
    }
}
