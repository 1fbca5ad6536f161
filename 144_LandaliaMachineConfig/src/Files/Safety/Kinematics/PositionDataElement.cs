/*
 * Wraps the kinematics positionData element, which carries a CRC attribute read as an unsigned
 * integer and a collection of axisPositionData children. Its default name uses
 * KinematicsDocument's namespace, not the bus-topology one, although the bus-topology file also
 * has an element named positionData.
 */
using Landalia.MachineConfig.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class PositionDataElement :
        XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<AxisPositionDataElement> axisPositionData;

        public PositionDataElement() :
            this(KinematicsDocument.DefaultNamespace + "positionData")
        {
        }

        public PositionDataElement(XName name) :
            this(new XElement(name))
        {
        }
        public PositionDataElement(XElement element) :
            base(element)
        {
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            var axisPositionDataElementName = Namespace + "axisPositionData";
            // New axisPositionData children are inserted with AddFirst and wrapped by the factory
            // lambda as AxisPositionDataElement.
            axisPositionData = new XElementSequence<AxisPositionDataElement>(
                Element,
                axisPositionDataElementName,
                x => new AxisPositionDataElement(x),
                (p, e) => p.AddFirst(e));
        }

        public uint? Crc
        {
            get => crc.Value;
            set => crc.Value = value;
        }

        /// <summary>
        /// The sequence object itself is exposed as ICollection, so adds and removes go through it.
        /// </summary>
        public ICollection<AxisPositionDataElement> AxisPositionDatas => axisPositionData;

        public AxisPositionDataElement CreateAxisPositionData() =>
            axisPositionData.Create();

    }
}
