using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Spring counterbalance parameters on a SPRING element: seven doubles plus a Mounting value of
    /// type MountingType.
    /// </summary>
    public class CounterBalanceSystemSpringElement : XElementBase
    {
        /// <summary>
        /// Gets or sets the 'K0' attribute on the element.
        /// </summary>
        public double? K0
        {
            get
            {
                return this.k0.Value;
            }
            set
            {
                this.k0.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'R' attribute on the element.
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
        
        /// <summary>
        /// Gets or sets the 'L' attribute on the element.
        /// </summary>
        public double? L
        {
            get
            {
                return this.l.Value;
            }
            set
            {
                this.l.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Rate' attribute on the element.
        /// </summary>
        public double? Rate
        {
            get
            {
                return this.rate.Value;
            }
            set
            {
                this.rate.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'PreLoad' attribute on the element.
        /// </summary>
        public double? PreLoad
        {
            get
            {
                return this.preLoad.Value;
            }
            set
            {
                this.preLoad.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'L2' attribute on the element.
        /// </summary>
        public double? L2
        {
            get
            {
                return this.l2.Value;
            }
            set
            {
                this.l2.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'L3' attribute on the element.
        /// </summary>
        public double? L3
        {
            get
            {
                return this.l3.Value;
            }
            set
            {
                this.l3.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Mounting' attribute on the element.
        /// </summary>
        public MountingType? Mounting
        {
            get
            {
                return this.mounting.Value;
            }
            set
            {
                this.mounting.Value = value;
            }
        }

        private readonly XAttributeTypedValueReference<double> k0;
        private readonly XAttributeTypedValueReference<double> r;
        private readonly XAttributeTypedValueReference<double> l;
        private readonly XAttributeTypedValueReference<double> rate;
        private readonly XAttributeTypedValueReference<double> preLoad;
        private readonly XAttributeTypedValueReference<double> l2;
        private readonly XAttributeTypedValueReference<double> l3;
        /// <summary>
        /// Mounting is the only non-numeric attribute of this element. It is exposed as
        /// MountingType? rather than as text.
        /// </summary>
        private readonly XAttributeTypedValueReference<MountingType> mounting;

        /// <summary>
        /// The default name is SPRING in the default namespace, which matches the name
        /// CbsTypeElement uses for this child.
        /// </summary>
        public CounterBalanceSystemSpringElement() : this(AxisDataDocument.DefaultNamespace + "SPRING")
        {
        }

        public CounterBalanceSystemSpringElement(XName name) : this(new XElement(name))
        {
        }

        /// <summary>
        /// K0, R, L, L2 and L3 use the same attribute names as the HYDRO element. Rate and PreLoad
        /// exist only on the spring.
        /// </summary>
        public CounterBalanceSystemSpringElement(XElement element) : base(element)
        {
            this.k0 = new XAttributeTypedValueReference<double>(Element, "K0");
            this.r = new XAttributeTypedValueReference<double>(Element, "R");
            this.l = new XAttributeTypedValueReference<double>(Element, "L");
            this.rate = new XAttributeTypedValueReference<double>(Element, "Rate");
            this.preLoad = new XAttributeTypedValueReference<double>(Element, "PreLoad");
            this.l2 = new XAttributeTypedValueReference<double>(Element, "L2");
            this.l3 = new XAttributeTypedValueReference<double>(Element, "L3");
            this.mounting = new XAttributeTypedValueReference<MountingType>(Element, "Mounting");
        }
    }
}
