using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    /// <summary>
    /// Represents a network/gateway/gatewayDevice/device/kinematics element.
    /// </summary>
    public class KinematicsElement : XElementBase
    {
        /// <summary>
        /// Each reference wraps one optional child element; the insert delegates below decide where
        /// a newly created child is placed.
        /// </summary>
        private readonly XElementReference<KinematicsDescriptorElement> kinematicsDescriptor;
        private readonly XElementReference<AxisActuatorDevicesElement> actuatorData;
        private readonly XElementReference<AxisPositionDevicesElement> positionData;
        private readonly XElementReference<AxisTorqueDevicesElement> torqueData;

        public KinematicsElement()
            : this(BusTopologyDocument.DefaultNamespace + "kinematics")
        {
        }

        public KinematicsElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Wraps an existing element; all four child references are bound to it here.
        /// </summary>
        public KinematicsElement(XElement element)
            : base(element)
        {
            // Child names take this element's namespace, so created children share the parent's
            // namespace even when it differs from the default.
            var kinematicsDescriptorElementName = this.Namespace + "kinematicsDescriptor";
            // The descriptor is always inserted as the first child.
            this.kinematicsDescriptor = new XElementReference<KinematicsDescriptorElement>(this.Element, kinematicsDescriptorElementName, x => new KinematicsDescriptorElement(x), (p, e) => p.AddFirst(e));

            var actuatorDataElementName = this.Namespace + "actuatorData";
            // The listed names are the siblings that must precede the new element, which keeps the
            // order kinematicsDescriptor, actuatorData, positionData, torqueData whatever order
            // the children are created in.
            this.actuatorData = new XElementReference<AxisActuatorDevicesElement>(this.Element, actuatorDataElementName, x => new AxisActuatorDevicesElement(x), (p, e) => p.AddAfter(e, new[] { kinematicsDescriptorElementName }));

            var positionDataElementName = this.Namespace + "positionData";
            this.positionData = new XElementReference<AxisPositionDevicesElement>(this.Element, positionDataElementName, x => new AxisPositionDevicesElement(x), (p, e) => p.AddAfter(e, new[] { kinematicsDescriptorElementName, actuatorDataElementName }));

            var torqueDataElementName = this.Namespace + "torqueData";
            // torqueData follows all three other children, so it ends up last.
            this.torqueData = new XElementReference<AxisTorqueDevicesElement>(this.Element, torqueDataElementName, x => new AxisTorqueDevicesElement(x), (p, e) => p.AddAfter(e, new[] { kinematicsDescriptorElementName, actuatorDataElementName, positionDataElementName }));
        }

        /// <summary>
        /// Gets the kinematics descriptor element or null if not exist.
        /// </summary>
        public KinematicsDescriptorElement KinematicsDescriptor
        {
            get { return this.kinematicsDescriptor.Value; }
            set { this.kinematicsDescriptor.Value = value;}
        }

        /// <summary>
        /// Gets the actuator data element or null if not exist.
        /// </summary>
        public AxisActuatorDevicesElement ActuatorData
        {
            get { return this.actuatorData.Value; }
            set { this.actuatorData.Value = value; }
        }

        /// <summary>
        /// Gets the position data element or null if not exist.
        /// </summary>
        public AxisPositionDevicesElement PositionData
        {
            get { return this.positionData.Value; }
            set { this.positionData.Value = value; }
        }

        /// <summary>
        /// Gets the torque data element or null if not exist.
        /// </summary>
        public AxisTorqueDevicesElement TorqueData
        {
            get { return this.torqueData.Value; }
            set { this.torqueData.Value = value; }
        }

        /// <summary>
        /// Creates a kinematics descriptor element.
        /// </summary>
        /// <returns>The new created element.</returns>
        public KinematicsDescriptorElement CreateKinematicsDescriptor()
        {
            return this.kinematicsDescriptor.Create();
        }

        /// <summary>
        /// Creates an actuator data element.
        /// </summary>
        /// <returns>The new created element.</returns>
        public AxisActuatorDevicesElement CreateActuatorData()
        {
            return this.actuatorData.Create();
        }

        /// <summary>
        /// Creates an position data element.
        /// </summary>
        /// <returns>The new created element.</returns>
        public AxisPositionDevicesElement CreatePositionData()
        {
            return this.positionData.Create();
        }

        /// <summary>
        /// Creates an torque data element.
        /// </summary>
        /// <returns>The new created element.</returns>
        public AxisTorqueDevicesElement CreateTorqueData()
        {
            return this.torqueData.Create();
        }
    }
}
