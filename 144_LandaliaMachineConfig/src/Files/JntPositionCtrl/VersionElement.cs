using System.Xml.Linq;
using Landalia.MachineConfig.Files.EkoData;

namespace Landalia.MachineConfig.Files.JntPositionCtrl
{
    /// <summary>
    /// Describes the version information of a regulation pipe.
    /// </summary>
    public class VersionElement : XElementBase
    {
        /// <summary>
        /// The three fields are attributes of this element; the version field backs the Version
        /// attribute, not a child element.
        /// </summary>
        private readonly XAttributeValueReference label;
        private readonly XAttributeValueReference type;
        private readonly XAttributeValueReference version;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionElement"/> class for building a new element hierarchy.
        /// </summary>
        public VersionElement()
            : this(EkoDataDocument.DefaultNamespace + "Version")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public VersionElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public VersionElement(XElement element)
            : base(element)
        {
            // Label is looked up without a namespace, while Type and Version use the element's
            // namespace. These match only when the element has no namespace, as with the default
            // constructor.
            this.label = new XAttributeValueReference(this.Element, "Label");
            this.type = new XAttributeValueReference(this.Element, this.Namespace + "Type");
            this.version = new XAttributeValueReference(this.Element, this.Namespace + "Version");
        }

        /// <summary>
        /// The Label attribute.
        /// </summary>
        public string Label
        {
            get { return this.label.Value; }
            set { this.label.Value = value; }
        }

        /// <summary>
        /// The Type attribute.
        /// </summary>
        public string Type
        {
            get { return this.type.Value; }
            set { this.type.Value = value; }
        }

        /// <summary>
        /// The Version attribute.
        /// </summary>
        public string Version
        {
            get { return this.version.Value; }
            set { this.version.Value = value; }
        }
    }
}
