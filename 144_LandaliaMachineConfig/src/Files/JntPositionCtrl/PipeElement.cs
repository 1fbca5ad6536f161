using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.JntPositionCtrl
{
    /// <summary>
    /// Describes a regulation pipe.
    /// </summary>
    public class PipeElement : XElementBase
    {
        private readonly XAttributeValueReference name;
        private readonly XElementReference<ParametersElement> parameters;
        private readonly XElementReference<VersionElement> version;

        /// <summary>
        /// Initializes a new instance of the <see cref="PipeElement"/> class for building a new element hierarchy.
        /// </summary>
        public PipeElement()
            : this(JntPositionCtrlDocument.DefaultNamespace + "Pipe")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PipeElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public PipeElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PipeElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public PipeElement(XElement element)
            : base(element)
        {
            // The Name attribute is looked up in this element's namespace, so a pipe in a
            // non-empty namespace reads and writes a namespaced attribute.
            this.name = new XAttributeValueReference(this.Element, this.Namespace + "Name");
            // Parameters is appended at the end while Version is inserted first, so Version stays
            // ahead of Parameters whichever property is set first.
            this.parameters = new XElementReference<ParametersElement>(
                this.Element,
                this.Namespace + "Parameters",
                x => new ParametersElement(x),
                (p, e) => p.AddLast(e));
            // AddFirst puts Version before every existing child of the pipe.
            this.version = new XElementReference<VersionElement>(
                this.Element,
                this.Namespace + "Version",
                x => new VersionElement(x),
                (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// The name attribute.
        /// </summary>
        public string Name
        {
            get { return this.name.Value; }
            set { this.name.Value = value; }
        }

        /// <summary>
        /// The parameters element.
        /// </summary>
        public ParametersElement Parameters
        {
            get { return this.parameters.Value; }
            set { this.parameters.Value = value; }
        }

        /// <summary>
        /// The version element.
        /// </summary>
        public VersionElement Version
        {
            get { return this.version.Value; }
            set { this.version.Value = value; }
        }
    }
}
