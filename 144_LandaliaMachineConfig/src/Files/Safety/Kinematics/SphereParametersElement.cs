/*
 * Names a sphereParameters element in the kinematics namespace. All of its values come from
 * BaseSphereParametersElement, and these constructors only fix the element name.
 */
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class SphereParametersElement :
        BaseSphereParametersElement
    {

        public SphereParametersElement() :
            this(KinematicsDocument.DefaultNamespace + "sphereParameters")
        {
        }
        
        public SphereParametersElement(XName name) :
            this(new XElement(name))
        {
        }
        public SphereParametersElement(XElement element) :
            base(element)
        {
        }
    }
}
