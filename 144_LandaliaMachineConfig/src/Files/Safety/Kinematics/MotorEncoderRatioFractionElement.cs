/*
 * Typed wrapper that gives the motorEncoderRatio element the fraction handling of
 * BaseFractionElement.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class MotorEncoderRatioFractionElement : BaseFractionElement
    {
        /// <summary>
        /// Defaults to the kinematics namespace, so it matches the sibling elements.
        /// </summary>
        public MotorEncoderRatioFractionElement()
            : this(KinematicsDocument.DefaultNamespace + "motorEncoderRatio")
        {
        }

        public MotorEncoderRatioFractionElement(XName name)
            : this(new XElement(name))
        {
        }

        public MotorEncoderRatioFractionElement(XElement element)
            : base(element)
        {
        }
    }
}
