/*
 * Wraps a CouplingFactor element whose only data is a lowercase 'r' attribute, read as a double
 * and exposed as R.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class CouplingFactorElement : XElementBase
    {
        public CouplingFactorElement()
            : this(AxisDataDocument.DefaultNamespace + "CouplingFactor")
        {
        }

        public CouplingFactorElement(XName name) 
            : this(new XElement(name))
        {
        }

        public CouplingFactorElement(XElement element) 
            : base(element)
        {
            // The attribute name is a lowercase "r". XML names are case-sensitive, so "R" would
            // address a different attribute.
            this.r = new XAttributeTypedValueReference<double>(Element, "r");
        }

        private readonly XAttributeTypedValueReference<double> r;

        /// <summary>
        /// Gets or sets the 'r' attribute on the element.
        /// </summary>
        public double? R 
        {
            get
            {
                return this.r.Value;
            }

            set
            {
                this.r.Value = value;
            }
        }
        
    }
}
