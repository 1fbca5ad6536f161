/*
 * Typed wrapper that gives the incrementToTorqueRatio element the fraction handling of
 * BaseFractionElement.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class IncrementToTorqueRatioFractionElement : BaseFractionElement
    {
        /// <summary>
        /// Defaults to the kinematics document's namespace, like the other element classes.
        /// </summary>
        public IncrementToTorqueRatioFractionElement()
            : this(KinematicsDocument.DefaultNamespace + "incrementToTorqueRatio")
        {
        }

        public IncrementToTorqueRatioFractionElement(XName name)
            : this(new XElement(name))
        {
        }

        public IncrementToTorqueRatioFractionElement(XElement element)
            : base(element)
        {
        }
    }
}
