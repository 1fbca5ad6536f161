/*
 * Wraps a kinematicsDescriptor element. It has a CRC attribute and four children: trafoName as
 * text, and trafoNameSuffix, numberOfJoints and kinematicsId as unsigned integers. Each child's
 * placement callback receives the names of every child declared before it. This gives a fixed
 * order: trafoName, trafoNameSuffix, numberOfJoints, kinematicsId.
 */
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class KinematicsDescriptorElement :
        XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementValueReference trafoName;
        private readonly XElementTypedValueReference<uint> trafoNameSuffix;
        private readonly XElementTypedValueReference<uint> numberOfJoints;
        private readonly XElementTypedValueReference<uint> kinematicsId;

        public KinematicsDescriptorElement() :
            this(BusTopologyDocument.DefaultNamespace + "kinematicsDescriptor")
        {
        }

        public KinematicsDescriptorElement(XName name) :
            this(new XElement(name))
        {
        }
        public KinematicsDescriptorElement(XElement element) :
            base(element)
        {
            // The attribute name is the plain string "CRC", with no namespace, unlike the child
            // element names below, which are built from Namespace.
            const string crcAttributeName = "CRC";
            crc = new XAttributeTypedValueReference<uint>(Element, crcAttributeName);
            var trafoNameElementName = Namespace + "trafoName";
            trafoName = new XElementValueReference(Element, trafoNameElementName,
                (p, e) => p.AddFirst(e));
            var trafoNameSuffixElementName = Namespace + "trafoNameSuffix";
            trafoNameSuffix = new XElementTypedValueReference<uint>(Element, trafoNameSuffixElementName,
                (p, e) => p.AddAfter(e, trafoNameElementName));
            var numberOfJointsElementName = Namespace + "numberOfJoints";
            // Worked example of the growing name list: numberOfJoints passes two names (trafoName,
            // trafoNameSuffix), and kinematicsId below passes three. Adding a child after these
            // means extending this pattern by one more name.
            numberOfJoints = new XElementTypedValueReference<uint>(Element, numberOfJointsElementName,
                (p, e) => p.AddAfter(e, trafoNameElementName, trafoNameSuffixElementName));
            var kinematicsIdElementName = Namespace + "kinematicsId";
            kinematicsId = new XElementTypedValueReference<uint>(Element, kinematicsIdElementName,
                (p, e) => p.AddAfter(e, trafoNameElementName, trafoNameSuffixElementName, numberOfJointsElementName));
        }

        public uint? Crc
        {
            get => crc.Value;
            set => crc.Value = value;
        }

        public string TrafoName
        {
            get => trafoName.Value;
            set => trafoName.Value = value;
        }

        public uint? TrafoNameSuffix
        {
            get => trafoNameSuffix.Value;
            set => trafoNameSuffix.Value = value;
        }

        public uint? NumberOfJoints
        {
            get => numberOfJoints.Value;
            set => numberOfJoints.Value = value;
        }

        /// <summary>
        /// Kept as uint?, so an absent kinematicsId element can be told apart from a zero value.
        /// </summary>
        public uint? KinematicsId
        {
            get => kinematicsId.Value;
            set => kinematicsId.Value = value;
        }
    }
}
