using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Describes the EKO options for a gear damper.
    /// </summary>
    public class DamperElement : XElementBase
    {
        /// <summary>
        /// Damping is a nullable attribute, and Adaption is an optional child element.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> damping;
        private readonly XElementReference<DamperAdaptionElement> adaption;

        /// <summary>
        /// Initializes a new instance of the <see cref="DamperElement"/> class for building a new element hierarchy.
        /// </summary>
        public DamperElement()
            : this(EkoDataDocument.DefaultNamespace + "Damper")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DamperElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public DamperElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DamperElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public DamperElement(XElement element)
            : base(element)
        {
            // The Damping attribute has no namespace, unlike the Adaption child element.
            this.damping = new XAttributeTypedValueReference<double>(this.Element, "Damping");
            XName adaptionElementName = this.Namespace + "Adaption";
            // Adaption is the only child element and is inserted first.
            this.adaption = new XElementReference<DamperAdaptionElement>(
                this.Element,
                adaptionElementName,
                x => new DamperAdaptionElement(x),
                (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// The Damping attribute.
        /// </summary>
        public double? Damping
        {
            // Null when the model has no damping value; the converter copies it through unchanged.
            get { return this.damping.Value; }
            set { this.damping.Value = value; }
        }

        /// <summary>
        /// The Adaption element.
        /// </summary>
        public DamperAdaptionElement Adaption
        {
            get { return this.adaption.Value; }
            set { this.adaption.Value = value; }
        }

        /// <summary>
        /// Creates an Adaption element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="DamperAdaptionElement"/>.</returns>
        public DamperAdaptionElement CreateAdaption()
        {
            // Returns the existing Adaption element if present, otherwise creates one.
            return this.adaption.Create();
        }
    }
}
