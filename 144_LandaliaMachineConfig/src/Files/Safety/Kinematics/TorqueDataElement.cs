/*
 * Wraps the kinematics torqueData element, which carries a CRC attribute read as an unsigned
 * integer and a collection of axisTorqueData children. Its default name uses KinematicsDocument's
 * namespace, though the bus-topology file also has an element named torqueData.
 */
using Landalia.MachineConfig.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class TorqueDataElement :
        XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<AxisTorqueDataElement> axisTorqueData;

        public TorqueDataElement() :
            this(KinematicsDocument.DefaultNamespace + "torqueData")
        {
        }

        public TorqueDataElement(XName name) :
            this(new XElement(name))
        {
        }
        public TorqueDataElement(XElement element) :
            base(element)
        {
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            var axisTorqueDataElementName = Namespace + "axisTorqueData";
            // New axisTorqueData children are inserted with AddFirst and wrapped as
            // AxisTorqueDataElement by the factory lambda.
            axisTorqueData = new XElementSequence<AxisTorqueDataElement>(
                Element,
                axisTorqueDataElementName,
                x => new AxisTorqueDataElement(x),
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
        public ICollection<AxisTorqueDataElement> AxisTorqueDatas => axisTorqueData;

        public AxisTorqueDataElement CreateAxisTorqueData() =>
            axisTorqueData.Create();

    }
}
