/*
 * Gives the rigid-body element the default name DefaultPayload; all data access comes from
 * RigidBodyTypeElement.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class DefaultPayloadElement : RigidBodyTypeElement
    {
        public DefaultPayloadElement()
            : this(AxisDataDocument.DefaultNamespace + "DefaultPayload")
        {
        }

        /// <summary>
        /// Passes the name straight to the base class's XName constructor.
        /// </summary>
        public DefaultPayloadElement(XName name)
            : base(name)
        {
        }

        public DefaultPayloadElement(XElement element)
            : base(element)
        {
        }

        /// <summary>
        /// Returns a new wrapper built by the parameterless constructor.
        /// </summary>
        public static DefaultPayloadElement Empty()
        {
            return new DefaultPayloadElement();
        }
    }
}
