/*
 * Names a fraction element scalingStartVelocity in the kinematics namespace. All of its values
 * come from BaseFractionElement, and these constructors only fix the element name here.
 */
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class ScalingStartVelocityFractionElement :
        BaseFractionElement
    {
        public ScalingStartVelocityFractionElement() :
            this(KinematicsDocument.DefaultNamespace + "scalingStartVelocity")
        {
        }

        public ScalingStartVelocityFractionElement(XName name) :
            this(new XElement(name))
        {
        }
        public ScalingStartVelocityFractionElement(XElement element) :
            base(element)
        {
        }
    }
}
