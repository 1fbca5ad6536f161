/*
 * Wraps an axisActuatorData element that holds a jointID value followed by a sequence of
 * deviceActuatorData children, each exposed as a DeviceActuatorDataElement. JointId and the
 * collection read and write the underlying XML through reference objects that are set up once in
 * the constructor.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class AxisActuatorDataElement : XElementBase
    {
        private readonly XElementTypedValueReference<uint> jointId;
        private readonly XElementSequence<DeviceActuatorDataElement> deviceActuatorData;

        public AxisActuatorDataElement()
            : this(KinematicsDocument.DefaultNamespace + "axisActuatorData")
        {
        }

        public AxisActuatorDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public AxisActuatorDataElement(XElement element)
            : base(element)
        {
            var jointIdElementName = this.Namespace + "jointID";
            // jointID is inserted with AddFirst, so it heads the children.
            this.jointId = new XElementTypedValueReference<uint>(this.Element, jointIdElementName, (p, e) => p.AddFirst(e));

            var deviceActuatorDataElementName = this.Namespace + "deviceActuatorData";
            // The insertion callback passes jointIdElementName to AddAfter, so device entries are
            // placed relative to jointID rather than at the front.
            this.deviceActuatorData = new XElementSequence<DeviceActuatorDataElement>(
                this.Element, 
                deviceActuatorDataElementName,
                x => new DeviceActuatorDataElement(x), 
                (p, e) => p.AddAfter(e, jointIdElementName));
        }

        public uint? JointId
        {
            get
            {
                return this.jointId.Value;
            }

            set
            {
                this.jointId.Value = value;
            }
        }

        public ICollection<DeviceActuatorDataElement> DeviceActuatorDatas
        {
            get
            {
                return this.deviceActuatorData;
            }
        }

        /// <summary>
        /// Returns what the sequence creates; its factory wraps each XElement in a new
        /// DeviceActuatorDataElement.
        /// </summary>
        public DeviceActuatorDataElement CreateDeviceActuatorData()
        {
            return this.deviceActuatorData.Create();
        }
    }
}
