using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.JntPositionCtrl
{
    /// <summary>
    /// Describes a parameter of a regulation pipe.
    /// </summary>
    public abstract class ParameterElement : XElementBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterElement"/> class for building a new element hierarchy.
        /// </summary>
        protected ParameterElement()
            : this(JntPositionCtrlDocument.DefaultNamespace + "Parameter")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        protected ParameterElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        protected ParameterElement(XElement element)
            : base(element)
        {
        }
    }
}
