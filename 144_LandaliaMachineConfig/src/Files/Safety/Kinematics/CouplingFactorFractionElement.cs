/*
 * Wraps a fraction element whose parameterless constructor names it couplingFactor in the
 * kinematics default namespace; all content handling is inherited from BaseFractionElement.
 */
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    using System.Xml.Linq;

    public class CouplingFactorFractionElement : BaseFractionElement
    {
        public CouplingFactorFractionElement()
            : this(KinematicsDocument.DefaultNamespace + "couplingFactor")
        {
        }

        public CouplingFactorFractionElement(XName name)
            : this(new XElement(name))
        {
        }

        public CouplingFactorFractionElement(XElement element)
            : base(element)
        {
        }
    }
}
