using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Describes the type of damper adaption.
    /// </summary>
    public class DamperAdaptionElement : XElementBase
    {
        /// <summary>
        /// Type is nullable: the converter leaves it null for the model's None while it may still
        /// write a Table.
        /// </summary>
        private readonly XAttributeTypedValueReference<DamperAdaptionType> type;
        private readonly XElementReference<TableElement> table;

        /// <summary>
        /// Initializes a new instance of the <see cref="DamperAdaptionElement"/> class for building a new element hierarchy.
        /// </summary>
        public DamperAdaptionElement()
            : this(EkoDataDocument.DefaultNamespace + "Adaption")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DamperAdaptionElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public DamperAdaptionElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DamperAdaptionElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public DamperAdaptionElement(XElement element)
            : base(element)
        {
            // Read and written as the EKO DamperAdaptionType enum through the typed reference.
            this.type = new XAttributeTypedValueReference<DamperAdaptionType>(this.Element, "Type");
            XName tableElementName = this.Namespace + "Table";
            // Table is the only child element and is inserted first.
            this.table = new XElementReference<TableElement>(
                this.Element,
                tableElementName,
                x => new TableElement(x),
                (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// The Type attribute.
        /// </summary>
        public DamperAdaptionType? Type
        {
            get { return this.type.Value; }
            set { this.type.Value = value; }
        }

        /// <summary>
        /// The Table element.
        /// </summary>
        public TableElement Table
        {
            get { return this.table.Value; }
            set { this.table.Value = value; }
        }

        /// <summary>
        /// Creates a Table element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="TableElement"/>.</returns>
        public TableElement CreateTable()
        {
            // Returns the existing Table if present; the converter builds and assigns a new
            // TableElement instead.
            return this.table.Create();
        }
    }
}
