/*
 * Reads an axis's brake test settings from XML attributes, passing fallback values to the lookup:
 * 0.0 for AxisVel and 1.05 for SafetyFactor.
 */
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files {
    public class AxisFileBrakeTestElement {
        private readonly XElement element;

        public AxisFileBrakeTestElement(XElement element) {
            this.element = element;
        }

        public double AxisVel {
            get {
                return element.GetAttributeValue<double>("AxisVel", 0.0);
            }
        }

        public double SafetyFactor {
            get {
                return element.GetAttributeValue<double>("SafetyFactor", 1.05);
            }
        }
    }
}
