/*
 * Wraps a dynamics data element that holds a CRC attribute and a repeatable list of
 * dynamicsParameters children. The list is exposed as a collection backed by an XElementSequence
 * over the wrapped element.
 */
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    using System.Xml.Linq;

    public class DynamicsDataElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;

        private readonly XElementSequence<DynamicsParametersElement> dynamicsParameters;

        public DynamicsDataElement()
            : this(KinematicsDocument.DefaultNamespace + "dynamicsData")
        {
        }

        public DynamicsDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public DynamicsDataElement(XElement element)
            : base(element)
        {
            // The attribute name is a plain string, so it converts to an XName with no namespace,
            // unlike the child names built from Namespace.
            this.crc = new XAttributeTypedValueReference<uint>(this.Element, "CRC");
            XName dynamicsParametersElementName = this.Namespace + "dynamicsParameters";
            this.dynamicsParameters = new XElementSequence<DynamicsParametersElement>(this.Element, dynamicsParametersElementName, x => new DynamicsParametersElement(x), (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// Only stores and returns the value; nothing in this class computes it or checks it
        /// against the content.
        /// </summary>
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

        public System.Collections.Generic.ICollection<DynamicsParametersElement> DynamicsParameters
        {
            get
            {
                // Returns the sequence object itself, so changes made through this collection act
                // on the same object that the class holds.
                return this.dynamicsParameters;
            }
        }

        public DynamicsParametersElement CreateDynamicsParameters()
        {
            return this.dynamicsParameters.Create();
        }
    }
}
