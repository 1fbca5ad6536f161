/*
 * Wraps a Chain element with a Number attribute, a MachineName attribute and optional
 * DefaultPayload and StaticRigidBody children. Number goes through a typed reference and is
 * exposed as int?. MachineName goes through an untyped reference and is exposed as a plain string.
 * The child helpers insert DefaultPayload first and StaticRigidBody after it. Callers set children
 * by assigning an element they built, for example one from DefaultPayloadElement.Empty().
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class ChainElement : XElementBase
    {
        public ChainElement() 
            : this(AxisDataDocument.DefaultNamespace + "Chain")
        {
        }

        public ChainElement(XName name)
            : this(new XElement(name))
        {
        }

        public ChainElement(XElement element)
            :base(element)
        {
            // The attribute helpers and the child helpers are all bound to the same wrapped
            // Element.
            this.number = new XAttributeTypedValueReference<int>(Element, "Number");
            this.machineName = new XAttributeValueReference(Element, "MachineName");

            XName defaultPayloadElementName = Namespace + "DefaultPayload";
            // DefaultPayload is inserted as the first child.
            this.defaultPayload = new XElementReference<DefaultPayloadElement>(
                Element, 
                defaultPayloadElementName, 
                x => new DefaultPayloadElement(x), 
                (p, e) => p.AddFirst(e));

            XName staticRigidBodyElementName = Namespace + "StaticRigidBody";
            // StaticRigidBody is inserted after the DefaultPayload sibling, whose name the lambda
            // captures.
            this.staticRigidBody = new XElementReference<StaticRigidBodyElement>(
                Element, 
                staticRigidBodyElementName, 
                x => new StaticRigidBodyElement(x), 
                (p, e) => p.AddAfter(e, defaultPayloadElementName));
        }

        private readonly XElementReference<DefaultPayloadElement> defaultPayload;
        private readonly XAttributeValueReference machineName;
        private readonly XAttributeTypedValueReference<int> number;
        private readonly XElementReference<StaticRigidBodyElement> staticRigidBody;

        public DefaultPayloadElement DefaultPayload
        {
            get
            {
                return this.defaultPayload.Value;
            }
            set
            {
                this.defaultPayload.Value = value;
            }
        }

        public string MachineName
        {
            get
            {
                return this.machineName.Value;
            }
            set
            {
                this.machineName.Value = value;
            }
        }

        /// <summary>
        /// The property is nullable, so callers must handle null.
        /// </summary>
        public int? Number
        {
            get
            {
                return this.number.Value;
            }
            set
            {
                this.number.Value = value;
            }
        }

        public StaticRigidBodyElement StaticRigidBody
        {
            get
            {
                return this.staticRigidBody.Value;
            }
            set
            {
                this.staticRigidBody.Value = value;
            }
        }
    }
}
