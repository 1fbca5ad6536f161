/*
 * Wraps a kinematicsDescriptor element: a CRC attribute plus numberOfJoints, trafoName,
 * trafoNameSuffix and type child elements. Numeric children use typed value references that expose
 * uint?, and text children use plain value references that expose strings. Each child's insertion
 * callback lists the names of all earlier children, which keeps the sequence numberOfJoints,
 * trafoName, trafoNameSuffix, type.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class KinematicsDescriptorElement : XElementBase
    {
        /// <summary>
        /// The CRC is held as an attribute, not a child element, so it is outside the child
        /// ordering below.
        /// </summary>
        private readonly XAttributeTypedValueReference<uint> crc;

        private readonly XElementTypedValueReference<uint> numberOfJoints;

        private readonly XElementValueReference trafoName;

        private readonly XElementTypedValueReference<uint> trafoNameSuffix;

        private readonly XElementValueReference type;

        public KinematicsDescriptorElement()
            : this(KinematicsDocument.DefaultNamespace + "kinematicsDescriptor")
        {
        }

        public KinematicsDescriptorElement(XName name)
            : this(new XElement(name))
        {
        }

        public KinematicsDescriptorElement(XElement element)
            : base(element)
        {
            // The string "CRC" converts to an XName with no namespace, so the attribute stays
            // unqualified even when the element itself has a namespace.
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            XName numberOfJointsElementName = Namespace + "numberOfJoints";
            // numberOfJoints is the first child, so it is inserted with AddFirst.
            numberOfJoints = new XElementTypedValueReference<uint>(
                Element,
                numberOfJointsElementName,
                (p, e) => p.AddFirst(e));
            XName trafoNameElementName = Namespace + "trafoName";
            // The trafo name is kept as raw text without type conversion.
            trafoName = new XElementValueReference(
                Element,
                trafoNameElementName,
                (p, e) => p.AddAfter(e, numberOfJointsElementName));
            XName trafoNameSuffixElementName = Namespace + "trafoNameSuffix";
            // The suffix is numeric and sits between trafoName and type.
            trafoNameSuffix = new XElementTypedValueReference<uint>(
                Element,
                trafoNameSuffixElementName,
                (p, e) => p.AddAfter(e, numberOfJointsElementName, trafoNameElementName));
            XName typeElementName = Namespace + "type";
            // type is last, listing all three earlier children as predecessors.
            type = new XElementValueReference(
                Element,
                typeElementName,
                (p, e) => p.AddAfter(
                    e,
                    numberOfJointsElementName,
                    trafoNameElementName,
                    trafoNameSuffixElementName));
        }

        /// <summary>
        /// Same nullable uint pattern as the root element's Crc, but this one reads the
        /// descriptor's own CRC attribute.
        /// </summary>
        public uint? Crc
        {
            get { return crc.Value; }

            set { crc.Value = value; }
        }

        public uint? NumberOfJoints
        {
            get { return numberOfJoints.Value; }

            set { numberOfJoints.Value = value; }
        }

        public string TrafoName
        {
            get { return trafoName.Value; }

            set { trafoName.Value = value; }
        }

        public uint? TrafoNameSuffix
        {
            get { return trafoNameSuffix.Value; }

            set { trafoNameSuffix.Value = value; }
        }

        public string Type
        {
            get { return type.Value; }

            set { type.Value = value; }
        }
    }
}
