/*
 * Wraps an axisPositionData element with five children in a fixed order: jointID, axisType,
 * repeated devicePositionData, repeated jointCouplingParameters, and positionLag. Single values go
 * through typed or string value references, and repeated children go through sequences that wrap
 * each XElement in its element class. The constructor must build the names in declaration order,
 * because each insertion callback reuses the names of every earlier member.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class AxisPositionDataElement : XElementBase
    {
        private readonly XElementTypedValueReference<uint> jointId;
        /// <summary>
        /// Unlike the uint members, axisType is held as an untyped string value.
        /// </summary>
        private readonly XElementValueReference axisType;
        private readonly XElementSequence<DevicePositionDataElement> devicePositionData;
        private readonly XElementSequence<JointCouplingParametersElement> jointCouplingParameters;
        private readonly XElementTypedValueReference<uint> positionLag;

        public AxisPositionDataElement()
            : this(KinematicsDocument.DefaultNamespace + "axisPositionData")
        {
        }

        public AxisPositionDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public AxisPositionDataElement(XElement element)
            : base(element)
        {
            var jointIdElementName = this.Namespace + "jointID";
            // jointID is added with AddFirst, making it the first child.
            this.jointId = new XElementTypedValueReference<uint>(this.Element, jointIdElementName, (p, e) => p.AddFirst(e));

            var axisTypeElementName = this.Namespace + "axisType";
            // Each later callback gives AddAfter the names of all members declared before it, one
            // more name per step. For example, positionLag below lists four names.
            this.axisType = new XElementValueReference(this.Element, axisTypeElementName, (p, e) => p.AddAfter(e, jointIdElementName));

            var devicePositionDataElementName = this.Namespace + "devicePositionData";
            this.devicePositionData = new XElementSequence<DevicePositionDataElement>(
                this.Element, 
                devicePositionDataElementName,
                x => new DevicePositionDataElement(x), 
                (p, e) => p.AddAfter(e, jointIdElementName, axisTypeElementName));

            // devicePositionData joins the names given to AddAfter, so coupling entries are placed
            // with jointID, axisType and the device position entries all named before them.
            var jointCouplingParametersElementName = this.Namespace + "jointCouplingParameters";
            this.jointCouplingParameters = new XElementSequence<JointCouplingParametersElement>(
                this.Element, 
                jointCouplingParametersElementName,
                x => new JointCouplingParametersElement(x), 
                (p, e) => p.AddAfter(e, jointIdElementName, axisTypeElementName, devicePositionDataElementName));

            var positionLagElementName = this.Namespace + "positionLag";
            this.positionLag = new XElementTypedValueReference<uint>(
                this.Element, 
                positionLagElementName,
                (p, e) => 
                p.AddAfter(e, jointIdElementName, axisTypeElementName, devicePositionDataElementName, jointCouplingParametersElementName));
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

        /// <summary>
        /// Returns the stored axisType text as it is; nothing here parses or checks it.
        /// </summary>
        public string AxisType
        {
            get
            {
                return this.axisType.Value;
            }

            set
            {
                this.axisType.Value = value;
            }
        }

        public ICollection<DevicePositionDataElement> DevicePositionDatas
        {
            get
            {
                return this.devicePositionData;
            }
        }

        public ICollection<JointCouplingParametersElement> JointCouplingParameters
        {
            get
            {
                return this.jointCouplingParameters;
            }
        }

        public uint? PositionLag
        {
            get
            {
                return this.positionLag.Value;
            }

            set
            {
                this.positionLag.Value = value;
            }
        }

        /// <summary>
        /// Both Create methods return the wrapper built by the matching sequence's factory lambda
        /// from the constructor.
        /// </summary>
        public DevicePositionDataElement CreateDevicePositionData()
        {
            return this.devicePositionData.Create();
        }

        public JointCouplingParametersElement CreateJointCouplingParameters()
        {
            return this.jointCouplingParameters.Create();
        }
    }
}
