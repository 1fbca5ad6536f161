/*
 * Wraps the kinematics serialtrafo element. It holds a sequence of axisTrafoParameters children,
 * three single optional children (robotBaseSphere, robotFlange, robotFlangeSphere) and a
 * monitoredSpheresStartIndex text value. Each child's placement callback receives the names of all
 * children declared before it, giving the order axisTrafoParameters, robotBaseSphere, robotFlange,
 * robotFlangeSphere, monitoredSpheresStartIndex. TrafoParametersElement holds this element as its
 * serialtrafo child.
 */
using System.Collections.Generic;
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class SerialTrafoElement :
        XElementBase
    {
        private readonly XElementSequence<AxisTrafoParametersElement> axisTrafoParameters;
        private readonly XElementReference<RobotBaseSphereSphereParametersElement> robotBaseSphere;
        private readonly XElementReference<RobotFlangeFrameElement> robotFlange;
        private readonly XElementReference<RobotFlangeSphereSphereParametersElement> robotFlangeSphere;
        private readonly XElementValueReference monitoredSpheresStartIndex;

        /// <summary>
        /// The default element name is lowercase serialtrafo, matching the name
        /// TrafoParametersElement uses for this child.
        /// </summary>
        public SerialTrafoElement() :
            this(KinematicsDocument.DefaultNamespace + "serialtrafo")
        {
        }

        public SerialTrafoElement(XName name) :
            this(new XElement(name))
        {
        }
        public SerialTrafoElement(XElement element) :
            base(element)
        {
            var axisTrafoParametersElementName = Namespace + "axisTrafoParameters";
            // The axisTrafoParameters sequence uses AddFirst. Every later child lists this name
            // first in its own callback.
            axisTrafoParameters = new XElementSequence<AxisTrafoParametersElement>(
                Element,
                axisTrafoParametersElementName,
                x => new AxisTrafoParametersElement(x),
                (p, e) => p.AddFirst(e));
            var robotBaseSphereElementName = Namespace + "robotBaseSphere";
            // robotBaseSphere, robotFlange and robotFlangeSphere are each a single reference
            // rather than a sequence. They expose get and set plus a Create method, and their
            // wrapper types come from the factory lambdas.
            robotBaseSphere = new XElementReference<RobotBaseSphereSphereParametersElement>(
                Element,
                robotBaseSphereElementName,
                x => new RobotBaseSphereSphereParametersElement(x),
                (p, e) => p.AddAfter(e, axisTrafoParametersElementName));
            var robotFlangeElementName = Namespace + "robotFlange";
            robotFlange = new XElementReference<RobotFlangeFrameElement>(
                Element,
                robotFlangeElementName,
                x => new RobotFlangeFrameElement(x),
                (p, e) => p.AddAfter(e, axisTrafoParametersElementName, robotBaseSphereElementName));
            var robotFlangeSphereElementName = Namespace + "robotFlangeSphere";
            // Worked example of the growing list: robotFlangeSphere passes three earlier names
            // (axisTrafoParameters, robotBaseSphere, robotFlange), and monitoredSpheresStartIndex
            // below passes all four. A new child in this order needs the full list of names before
            // it.
            robotFlangeSphere = new XElementReference<RobotFlangeSphereSphereParametersElement>(
                Element,
                robotFlangeSphereElementName,
                x => new RobotFlangeSphereSphereParametersElement(x),
                (p, e) => p.AddAfter(e, axisTrafoParametersElementName, robotBaseSphereElementName, robotFlangeElementName));
            var monitoredSpheresStartIndexElementName = Namespace + "monitoredSpheresStartIndex";
            // A plain value reference with no factory, so it has no Create method and is set only
            // through the property.
            monitoredSpheresStartIndex = new XElementValueReference(
                Element,
                monitoredSpheresStartIndexElementName,
                (p, e) => p.AddAfter(e, axisTrafoParametersElementName, robotBaseSphereElementName, robotFlangeElementName, robotFlangeSphereElementName));
        }

        public ICollection<AxisTrafoParametersElement> AxisTrafoParameters => axisTrafoParameters;

        public RobotBaseSphereSphereParametersElement RobotBaseSphere
        {
            get => robotBaseSphere.Value;
            set => robotBaseSphere.Value = value;
        }

        public RobotFlangeFrameElement RobotFlange
        {
            get => robotFlange.Value;
            set => robotFlange.Value = value;
        }

        public RobotFlangeSphereSphereParametersElement RobotFlangeSphere
        {
            get => robotFlangeSphere.Value;
            set => robotFlangeSphere.Value = value;
        }

        /// <summary>
        /// Exposed as raw text rather than a number, so callers must parse and check it themselves.
        /// </summary>
        public string MonitoredSpheresStartIndex
        {
            get => monitoredSpheresStartIndex.Value;
            set => monitoredSpheresStartIndex.Value = value;
        }

        /// <summary>
        /// Each Create method delegates to its helper. The new child's position then comes from
        /// that helper's placement callback.
        /// </summary>
        public AxisTrafoParametersElement CreateAxisTrafoParameters() =>
            axisTrafoParameters.Create();

        public RobotBaseSphereSphereParametersElement CreateRobotBaseSphere() =>
            robotBaseSphere.Create();

        public RobotFlangeFrameElement CreateRobotFlange() =>
            robotFlange.Create();

        public RobotFlangeSphereSphereParametersElement CreateRobotFlangeSphere() =>
            robotFlangeSphere.Create();
    }
}
