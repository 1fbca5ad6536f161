/*
 * Wraps an omniTrafo element that holds five uint values: a wheel radius, the distances between
 * wheels along X and Y, and the offsets along X and Y. Each value lives in its own child element,
 * accessed through a typed value reference and exposed as uint?. The insertion callbacks keep the
 * order wheelRadius, distBetWheelsAlongX, distBetWheelsAlongY, offsetAlongX, offsetAlongY by
 * passing each child the names of all children before it. The class has no Create methods because
 * every child is a plain value.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class OmniTrafoElement : XElementBase
    {
        /// <summary>
        /// All five values use uint, so the properties cannot hold negative distances or offsets.
        /// </summary>
        private readonly XElementTypedValueReference<uint> wheelRadius;

        private readonly XElementTypedValueReference<uint> distBetWheelsAlongX;

        private readonly XElementTypedValueReference<uint> distBetWheelsAlongY;

        private readonly XElementTypedValueReference<uint> offsetAlongX;

        private readonly XElementTypedValueReference<uint> offsetAlongY;

        public OmniTrafoElement()
            : this(KinematicsDocument.DefaultNamespace + "omniTrafo")
        {
        }

        public OmniTrafoElement(XName name)
            : this(new XElement(name))
        {
        }

        public OmniTrafoElement(XElement element)
            : base(element)
        {
            XName wheelRadiusElementName = Namespace + "wheelRadius";
            // wheelRadius is the first child and is inserted with AddFirst.
            wheelRadius = new XElementTypedValueReference<uint>(
                Element,
                wheelRadiusElementName,
                (p, e) => p.AddFirst(e));
            XName distBetWheelsAlongXElementName = Namespace + "distBetWheelsAlongX";
            // The X distance names only wheelRadius as its predecessor.
            distBetWheelsAlongX = new XElementTypedValueReference<uint>(
                Element,
                distBetWheelsAlongXElementName,
                (p, e) => p.AddAfter(e, wheelRadiusElementName));
            XName distBetWheelsAlongYElementName = Namespace + "distBetWheelsAlongY";
            // The Y distance lists both earlier names, so it lands after the X distance when that
            // exists.
            distBetWheelsAlongY = new XElementTypedValueReference<uint>(
                Element,
                distBetWheelsAlongYElementName,
                (p, e) => p.AddAfter(e, wheelRadiusElementName, distBetWheelsAlongXElementName));
            XName offsetAlongXElementName = Namespace + "offsetAlongX";
            // The offsets follow the three geometry values.
            offsetAlongX = new XElementTypedValueReference<uint>(
                Element,
                offsetAlongXElementName,
                (p, e) => p.AddAfter(
                    e,
                    wheelRadiusElementName,
                    distBetWheelsAlongXElementName,
                    distBetWheelsAlongYElementName));
            XName offsetAlongYElementName = Namespace + "offsetAlongY";
            // offsetAlongY is last and lists all four preceding child names.
            offsetAlongY = new XElementTypedValueReference<uint>(
                Element,
                offsetAlongYElementName,
                (p, e) => p.AddAfter(
                    e,
                    wheelRadiusElementName,
                    distBetWheelsAlongXElementName,
                    distBetWheelsAlongYElementName,
                    offsetAlongXElementName));
        }

        /// <summary>
        /// The value is uint?, so the property can report a missing or cleared wheelRadius as null;
        /// the other four properties work the same way.
        /// </summary>
        public uint? WheelRadius
        {
            get { return wheelRadius.Value; }

            set { wheelRadius.Value = value; }
        }

        public uint? DistBetWheelsAlongX
        {
            get { return distBetWheelsAlongX.Value; }

            set { distBetWheelsAlongX.Value = value; }
        }

        public uint? DistBetWheelsAlongY
        {
            get { return distBetWheelsAlongY.Value; }

            set { distBetWheelsAlongY.Value = value; }
        }

        public uint? OffsetAlongX
        {
            get { return offsetAlongX.Value; }

            set { offsetAlongX.Value = value; }
        }

        public uint? OffsetAlongY
        {
            get { return offsetAlongY.Value; }

            set { offsetAlongY.Value = value; }
        }
    }
}
