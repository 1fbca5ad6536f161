using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Friction parameters of a Friction element: the attributes Rh, Rv, Rz and Ad, each an
    /// optional double.
    /// </summary>
    public class FrictionTypeElement : XElementBase
    {
        public FrictionTypeElement()
            : this(AxisDataDocument.DefaultNamespace + "Friction")
        {
        }

        public FrictionTypeElement(XName name)
            : this(new XElement(name))
        {
        }

        public FrictionTypeElement(XElement element)
            : base(element)
        {
            // Each attribute reference is bound to the wrapped element once, here. The properties
            // only forward to these references.
            this.rh = new XAttributeTypedValueReference<double>(Element, "Rh");
            this.rv = new XAttributeTypedValueReference<double>(Element, "Rv");
            this.rz = new XAttributeTypedValueReference<double>(Element, "Rz");
            this.ad = new XAttributeTypedValueReference<double>(Element, "Ad");
        }

        private readonly XAttributeTypedValueReference<double> rh;
        private readonly XAttributeTypedValueReference<double> rv;
        private readonly XAttributeTypedValueReference<double> rz;
        private readonly XAttributeTypedValueReference<double> ad;

        /// <summary>
        /// Gets or sets the 'Rh' attribute on the element.
        /// </summary>
        public double? Rh
        {
            get
            {
                return this.rh.Value;
            }
            set
            {
                this.rh.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'Rv' attribute on the element.
        /// </summary>
        public double? Rv
        {
            get
            {
                return this.rv.Value;
            }
            set
            {
                this.rv.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'Rz' attribute on the element.
        /// </summary>
        public double? Rz
        {
            get
            {
                return this.rz.Value;
            }
            set
            {
                this.rz.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'Ad' attribute on the element.
        /// </summary>
        public double? Ad
        {
            get
            {
                return this.ad.Value;
            }
            set
            {
                this.ad.Value = value;
            }
        }
    }
}
