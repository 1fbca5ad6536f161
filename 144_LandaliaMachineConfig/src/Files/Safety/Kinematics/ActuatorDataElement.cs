/*
 * Wraps an actuatorData XML element and exposes a uint CRC attribute and a collection of
 * axisActuatorData children. All three constructors end in the XElement one, which wires both
 * members to the wrapped element.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class ActuatorDataElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<AxisActuatorDataElement> axisActuatorData;

        /// <summary>
        /// Builds a fresh element in KinematicsDocument.DefaultNamespace. The XName overload
        /// creates an empty XElement, and both then reach the wrapping constructor.
        /// </summary>
        public ActuatorDataElement()
            : this(KinematicsDocument.DefaultNamespace + "actuatorData")
        {
        }

        public ActuatorDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public ActuatorDataElement(XElement element)
            : base(element)
        {
            this.crc = new XAttributeTypedValueReference<uint>(this.Element, "CRC");

            var axisActuatorDataElementName = this.Namespace + "axisActuatorData";
            // The child name combines this.Namespace with a fixed local name. New children are
            // inserted with AddFirst, ahead of the existing content.
            this.axisActuatorData = new XElementSequence<AxisActuatorDataElement>(
                this.Element, 
                axisActuatorDataElementName,
                x => new AxisActuatorDataElement(x), 
                (p, e) => p.AddFirst(e));
        }

        public uint? Crc
        {
            get
            {
                return this.crc.Value;
            }

            set
            {
                this.crc.Value = value;
            }
        }

        public ICollection<AxisActuatorDataElement> AxisActuatorDatas
        {
            get
            {
                return this.axisActuatorData;
            }
        }

        public AxisActuatorDataElement CreateAxisActuatorData()
        {
            return this.axisActuatorData.Create();
        }
    }
}
