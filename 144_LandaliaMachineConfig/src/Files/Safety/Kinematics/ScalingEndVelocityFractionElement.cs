/*
 * Names a fraction element scalingEndVelocity in the kinematics namespace. All of its values come
 * from BaseFractionElement, and these constructors only fix the element name.
 */
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class ScalingEndVelocityFractionElement :
        BaseFractionElement
    {
        public ScalingEndVelocityFractionElement() :
            this(KinematicsDocument.DefaultNamespace + "scalingEndVelocity")
        {
        }

        public ScalingEndVelocityFractionElement(XName name) :
            this(new XElement(name))
        {
        }
        public ScalingEndVelocityFractionElement(XElement element) :
            base(element)
        {
        }
    }
}
