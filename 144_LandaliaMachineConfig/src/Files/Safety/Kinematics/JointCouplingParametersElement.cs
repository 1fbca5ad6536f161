/*
 * Wraps a jointCouplingParameters element holding a coupled joint number and a coupling factor
 * fraction. The constructor builds a reference for each child, placing coupledJoint first and
 * couplingFactor after it.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class JointCouplingParametersElement : XElementBase
    {
        /// <summary>
        /// Exposes the coupledJoint text as a nullable uint instead of a wrapper element.
        /// </summary>
        private readonly XElementTypedValueReference<uint> coupledJoint;

        private readonly XElementReference<CouplingFactorFractionElement> couplingFactor;

        public JointCouplingParametersElement()
            : this(KinematicsDocument.DefaultNamespace + "jointCouplingParameters")
        {
        }

        public JointCouplingParametersElement(XName name)
            : this(new XElement(name))
        {
        }

        public JointCouplingParametersElement(XElement element)
            : base(element)
        {
            XName coupledJointElementName = Namespace + "coupledJoint";
            // Inserted with AddFirst, so a coupled joint set later still precedes an existing
            // couplingFactor.
            coupledJoint = new XElementTypedValueReference<uint>(
                Element,
                coupledJointElementName,
                (p, e) => p.AddFirst(e));
            XName couplingFactorElementName = Namespace + "couplingFactor";
            // The factor is inserted after coupledJoint when that element is present.
            couplingFactor = new XElementReference<CouplingFactorFractionElement>(
                Element,
                couplingFactorElementName,
                x => new CouplingFactorFractionElement(x),
                (p, e) => p.AddAfter(e, coupledJointElementName));
        }

        /// <summary>
        /// The value is uint?, so the property can report a missing or cleared coupledJoint as
        /// null.
        /// </summary>
        public uint? CoupledJoint
        {
            get { return coupledJoint.Value; }

            set { coupledJoint.Value = value; }
        }

        public CouplingFactorFractionElement CouplingFactor
        {
            get { return couplingFactor.Value; }

            set { couplingFactor.Value = value; }
        }

        /// <summary>
        /// Only the factor has a Create method, because coupledJoint is a plain value set through
        /// CoupledJoint rather than a wrapper element.
        /// </summary>
        public CouplingFactorFractionElement CreateCouplingFactor()
        {
            return couplingFactor.Create();
        }
    }
}
