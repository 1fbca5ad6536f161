using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Gear dynamic limits stored on a DynamicLimits element. The element name differs from the
    /// class name, so the parameterless constructor always produces DynamicLimits.
    /// </summary>
    public class GearDynamicLimitsTypeElement : XElementBase
    {
        public GearDynamicLimitsTypeElement()
            : this(AxisDataDocument.DefaultNamespace + "DynamicLimits")
        {
        }

        public GearDynamicLimitsTypeElement(XName name)
            : this(new XElement(name))
        {
        }

        public GearDynamicLimitsTypeElement(XElement element)
            : base(element)
        {
            this.mg = new XAttributeTypedValueReference<double>(Element, "Mg");
            // The attribute names end in uppercase "EM" and "SPO", while the fields and properties
            // use Em and Spo. The strings here are the ones matched against the XML.
            this.mg_Em = new XAttributeTypedValueReference<double>(Element, "Mg_EM");
            this.mg_Spo = new XAttributeTypedValueReference<double>(Element, "Mg_SPO");
            this.trqRate_Em = new XAttributeTypedValueReference<double>(Element, "TrqRate_EM");
            this.trqTol = new XAttributeTypedValueReference<double>(Element, "TrqTol");
            this.jerk = new XAttributeTypedValueReference<double>(Element, "Jerk");
        }

        /// <summary>
        /// The field order differs from the binding order above. Only the name strings decide which
        /// attribute each field reads.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> jerk;
        private readonly XAttributeTypedValueReference<double> mg;
        private readonly XAttributeTypedValueReference<double> mg_Em;
        private readonly XAttributeTypedValueReference<double> mg_Spo;
        private readonly XAttributeTypedValueReference<double> trqRate_Em;
        private readonly XAttributeTypedValueReference<double> trqTol;

        /// <summary>
        /// Gets or sets the 'Jerk' attribute on the element.
        /// </summary>
        public double? Jerk
        {
            get
            {
                return this.jerk.Value;
            }
            set
            {
                this.jerk.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'Mg' attribute on the element.
        /// </summary>
        public double? Mg
        {
            get
            {
                return this.mg.Value;
            }
            set
            {
                this.mg.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'Mg_Em' attribute on the element.
        /// </summary>
        public double? Mg_Em {
            get
            {
                return this.mg_Em.Value;
            }
            set
            {
                this.mg_Em.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'Mg_Spo' attribute on the element.
        /// </summary>
        public double? Mg_Spo
        {
            get
            {
                return this.mg_Spo.Value;
            }
            set
            {
                this.mg_Spo.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'TrqRate_Em' attribute on the element.
        /// </summary>
        public double? TrqRate_Em
        {
            get
            {
                return this.trqRate_Em.Value;
            }
            set
            {
                this.trqRate_Em.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'TrqTol' attribute on the element.
        /// </summary>
        public double? TrqTol
        {
            get
            {
                return this.trqTol.Value;
            }
            set
            {
                this.trqTol.Value = value;
            }
        }
    }
}
