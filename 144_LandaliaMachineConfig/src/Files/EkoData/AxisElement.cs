using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Describes the EKO properties of an axis.
    /// </summary>
    public class AxisElement : XElementBase
    {
        /// <summary>
        /// Nullable typed values, so an axis can leave Active or Number unset.
        /// </summary>
        private readonly XAttributeTypedValueReference<bool> active;
        private readonly XAttributeTypedValueReference<int> number;
        private readonly XElementReference<DrivetrainElement> drivetrain;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisElement"/> class for building a new element hierarchy.
        /// </summary>
        public AxisElement()
            : this(EkoDataDocument.DefaultNamespace + "Axis")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public AxisElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public AxisElement(XElement element)
            : base(element)
        {
            // Active and Number are unqualified attributes, while the Drivetrain child below uses
            // the element's namespace.
            this.active = new XAttributeTypedValueReference<bool>(this.Element, "Active");
            this.number = new XAttributeTypedValueReference<int>(this.Element, "Number");
            XName drivetrainElementName = this.Namespace + "Drivetrain";
            // Drivetrain is the only child element and is inserted first.
            this.drivetrain = new XElementReference<DrivetrainElement>(
                this.Element,
                drivetrainElementName,
                x => new DrivetrainElement(x),
                (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// The Active attribute.
        /// </summary>
        public bool? Active
        {
            get { return this.active.Value; }
            set { this.active.Value = value; }
        }

        /// <summary>
        /// The Number attribute.
        /// </summary>
        public int? Number
        {
            // The converter writes the 1-based position of the axis in the machine model here.
            get { return this.number.Value; }
            set { this.number.Value = value; }
        }

        /// <summary>
        /// The Drivetrain element.
        /// </summary>
        public DrivetrainElement Drivetrain
        {
            get { return this.drivetrain.Value; }
            set { this.drivetrain.Value = value; }
        }

        /// <summary>
        /// Creates a Drivetrain element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="DrivetrainElement"/>.</returns>
        public DrivetrainElement CreateDrivetrain()
        {
            // Returns the existing Drivetrain if there is one. The converter assigns the result
            // back to Drivetrain before filling it.
            return this.drivetrain.Create();
        }
    }
}
