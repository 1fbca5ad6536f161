/*
 * Base wrapper for an element with an int numerator child followed by an int denominator child,
 * both read and written through nullable typed references.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class BaseFractionElement : XElementBase
    {
        private readonly XElementTypedValueReference<int> numerator;
        private readonly XElementTypedValueReference<int> denominator;

        /// <summary>
        /// Only the name-taking and element-taking constructors exist, so callers or derived types
        /// must supply the name.
        /// </summary>
        public BaseFractionElement(XName name)
            : this(new XElement(name))
        {
        }

        public BaseFractionElement(XElement element)
            : base(element)
        {
            var numeratorElementName = this.Namespace + "numerator";
            this.numerator = new XElementTypedValueReference<int>(
                this.Element, 
                numeratorElementName,
                (p, e) => p.AddFirst(e));

            var denominatorElementName = this.Namespace + "denominator";
            // denominator names numerator in AddAfter, while numerator uses AddFirst, which fixes
            // their order.
            this.denominator = new XElementTypedValueReference<int>(
                this.Element, 
                denominatorElementName,
                (p, e) => p.AddAfter(e, numeratorElementName));
        }

        public int? Numerator
        {
            get
            {
                return this.numerator.Value;
            }

            set
            {
                this.numerator.Value = value;
            }
        }

        /// <summary>
        /// Stored as given. Nothing here divides by it, so a zero or null denominator is neither
        /// rejected nor used.
        /// </summary>
        public int? Denominator
        {
            get
            {
                return this.denominator.Value;
            }

            set
            {
                this.denominator.Value = value;
            }
        }
    }
}
