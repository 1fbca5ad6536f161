/*
 * Wraps an axisTorqueData element: a jointID value first, then a sequence of deviceTorqueData
 * children wrapped as DeviceTorqueDataElement. It has the same layout as AxisActuatorDataElement
 * and differs only in names and the child wrapper type.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class AxisTorqueDataElement : XElementBase
    {
        private readonly XElementTypedValueReference<uint> jointId;
        private readonly XElementSequence<DeviceTorqueDataElement> deviceTorqueData;

        /// <summary>
        /// The parameterless constructor creates a new element in
        /// KinematicsDocument.DefaultNamespace, while the XElement overload wraps an element that
        /// already exists.
        /// </summary>
        public AxisTorqueDataElement()
            : this(KinematicsDocument.DefaultNamespace + "axisTorqueData")
        {
        }

        public AxisTorqueDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public AxisTorqueDataElement(XElement element)
            : base(element)
        {
            var jointIdElementName = this.Namespace + "jointID";
            this.jointId = new XElementTypedValueReference<uint>(this.Element, jointIdElementName, (p, e) => p.AddFirst(e));

            var deviceTorqueDataElementName = this.Namespace + "deviceTorqueData";
            // Device torque entries are inserted through AddAfter with jointID's name, whereas
            // jointID itself goes in with AddFirst.
            this.deviceTorqueData = new XElementSequence<DeviceTorqueDataElement>(
                this.Element, 
                deviceTorqueDataElementName,
                x => new DeviceTorqueDataElement(x), 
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

        public ICollection<DeviceTorqueDataElement> DeviceTorqueDatas
        {
            get
            {
                return this.deviceTorqueData;
            }
        }

        /// <summary>
        /// Returns the new DeviceTorqueDataElement from the sequence's Create, which uses the
        /// factory given in the constructor.
        /// </summary>
        public DeviceTorqueDataElement CreateDeviceTorqueData()
        {
            return this.deviceTorqueData.Create();
        }
    }
}
