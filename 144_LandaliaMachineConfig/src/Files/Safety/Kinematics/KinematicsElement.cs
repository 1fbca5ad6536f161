/*
 * Wraps the root kinematics element. It exposes version and CRC attributes and six section
 * elements: descriptor, actuator data, position data, torque data, dynamics data and trafo
 * parameters. The constructor creates one reference per section from the section's name in the
 * element's Namespace, a factory for its typed wrapper and an insertion callback. The callbacks
 * keep the sections in that order: the descriptor is added first, and each later section passes
 * AddAfter the names of every section before it. Properties and Create methods only delegate to
 * these references, so the wrappers returned reflect the current XML tree.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class KinematicsElement : XElementBase
    {
        /// <summary>
        /// The version attribute is exposed as a plain string, with no parsing.
        /// </summary>
        private readonly XAttributeValueReference version;

        /// <summary>
        /// The root CRC is separate from the descriptor's CRC; each attribute is read from its own
        /// element.
        /// </summary>
        private readonly XAttributeTypedValueReference<uint> crc;

        private readonly XElementReference<KinematicsDescriptorElement> kinematicsDescriptor;

        private readonly XElementReference<ActuatorDataElement> actuatorData;

        private readonly XElementReference<PositionDataElement> positionData;

        private readonly XElementReference<TorqueDataElement> torqueData;

        private readonly XElementReference<DynamicsDataElement> dynamicsData;

        private readonly XElementReference<TrafoParametersElement> trafoParameters;

        public KinematicsElement()
            : this(KinematicsDocument.DefaultNamespace + "kinematics")
        {
        }

        public KinematicsElement(XName name)
            : this(new XElement(name))
        {
        }

        public KinematicsElement(XElement element)
            : base(element)
        {
            // Both attribute names are unqualified strings, so they are not placed in the
            // element's namespace.
            version = new XAttributeValueReference(Element, "version");
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            XName kinematicsDescriptorElementName = Namespace + "kinematicsDescriptor";
            // The descriptor is inserted with AddFirst so it precedes all other sections.
            kinematicsDescriptor = new XElementReference<KinematicsDescriptorElement>(
                Element,
                kinematicsDescriptorElementName,
                x => new KinematicsDescriptorElement(x),
                (p, e) => p.AddFirst(e));
            XName actuatorDataElementName = Namespace + "actuatorData";
            // Actuator data is placed after the descriptor when the descriptor exists.
            actuatorData = new XElementReference<ActuatorDataElement>(
                Element,
                actuatorDataElementName,
                x => new ActuatorDataElement(x),
                (p, e) => p.AddAfter(e, kinematicsDescriptorElementName));
            XName positionDataElementName = Namespace + "positionData";
            // Position data lists the descriptor and actuator data as predecessors.
            positionData = new XElementReference<PositionDataElement>(
                Element,
                positionDataElementName,
                x => new PositionDataElement(x),
                (p, e) => p.AddAfter(e, kinematicsDescriptorElementName, actuatorDataElementName));
            XName torqueDataElementName = Namespace + "torqueData";
            // Torque data follows the three earlier sections.
            torqueData = new XElementReference<TorqueDataElement>(
                Element,
                torqueDataElementName,
                x => new TorqueDataElement(x),
                (p, e) => p.AddAfter(
                    e,
                    kinematicsDescriptorElementName,
                    actuatorDataElementName,
                    positionDataElementName));
            XName dynamicsDataElementName = Namespace + "dynamicsData";
            // Dynamics data is the fifth section, so its list names the four sections before it.
            dynamicsData = new XElementReference<DynamicsDataElement>(
                Element,
                dynamicsDataElementName,
                x => new DynamicsDataElement(x),
                (p, e) => p.AddAfter(
                    e,
                    kinematicsDescriptorElementName,
                    actuatorDataElementName,
                    positionDataElementName,
                    torqueDataElementName));
            XName trafoParametersElementName = Namespace + "trafoParameters";
            // Trafo parameters close the sequence and list all five earlier section names. A new
            // section inserted before it must be added to this list as well.
            trafoParameters = new XElementReference<TrafoParametersElement>(
                Element,
                trafoParametersElementName,
                x => new TrafoParametersElement(x),
                (p, e) => p.AddAfter(
                    e,
                    kinematicsDescriptorElementName,
                    actuatorDataElementName,
                    positionDataElementName,
                    torqueDataElementName,
                    dynamicsDataElementName));
        }

        /// <summary>
        /// The string value is passed straight to and from the version attribute reference.
        /// </summary>
        public string Version
        {
            get { return version.Value; }

            set { version.Value = value; }
        }

        public uint? Crc
        {
            get { return crc.Value; }

            set { crc.Value = value; }
        }

        /// <summary>
        /// The getter resolves the descriptor through its reference's factory, so it returns a
        /// KinematicsDescriptorElement over the child in the current tree.
        /// </summary>
        public KinematicsDescriptorElement KinematicsDescriptor
        {
            get { return kinematicsDescriptor.Value; }

            set { kinematicsDescriptor.Value = value; }
        }

        public ActuatorDataElement ActuatorData
        {
            get { return actuatorData.Value; }

            set { actuatorData.Value = value; }
        }

        public PositionDataElement PositionData
        {
            get { return positionData.Value; }

            set { positionData.Value = value; }
        }

        public TorqueDataElement TorqueData
        {
            get { return torqueData.Value; }

            set { torqueData.Value = value; }
        }

        public DynamicsDataElement DynamicsData
        {
            get { return dynamicsData.Value; }

            set { dynamicsData.Value = value; }
        }

        public TrafoParametersElement TrafoParameters
        {
            get { return trafoParameters.Value; }

            set { trafoParameters.Value = value; }
        }

        /// <summary>
        /// Delegates to the reference's Create; placement of a new section depends on the insertion
        /// callback set in the constructor.
        /// </summary>
        public KinematicsDescriptorElement CreateKinematicsDescriptor()
        {
            return kinematicsDescriptor.Create();
        }

        public ActuatorDataElement CreateActuatorData()
        {
            return actuatorData.Create();
        }

        public PositionDataElement CreatePositionData()
        {
            return positionData.Create();
        }

        public TorqueDataElement CreateTorqueData()
        {
            return torqueData.Create();
        }

        public DynamicsDataElement CreateDynamicsData()
        {
            return dynamicsData.Create();
        }

        public TrafoParametersElement CreateTrafoParameters()
        {
            // The Create methods exist only for the six section elements, not for the two
            // attributes.
            return trafoParameters.Create();
        }
    }
}
