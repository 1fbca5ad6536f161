using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Hydraulic counterbalance parameters stored as attributes of a HYDRO element: ten double
    /// values plus the integer ForceDirection.
    /// </summary>
    public class CounterBalanceSystemHydroElement : XElementBase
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
        /// Gets or sets the 'A' attribute on the element.
        /// </summary>
        public double? A
        {
            get
            {
                return this.a.Value;
            }
            set
            {
                this.a.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'V0' attribute on the element.
        /// </summary>
        public double? V0
        {
            get
            {
                return this.v0.Value;
            }
            set
            {
                this.v0.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'P0' attribute on the element.
        /// </summary>
        public double? P0
        {
            get
            {
                return this.p0.Value;
            }
            set
            {
                this.p0.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'P1' attribute on the element.
        /// </summary>
        public double? P1
        {
            get
            {
                return this.p1.Value;
            }
            set
            {
                this.p1.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Kappa' attribute on the element.
        /// </summary>
        public double? Kappa
        {
            get
            {
                return this.kappa.Value;
            }
            set
            {
                this.kappa.Value = value;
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
        /// Gets or sets the 'ForceDirection' attribute on the element.
        /// </summary>
        public int? ForceDirection
        {
            get
            {
                return this.forceDirection.Value;
            }
            set
            {
                this.forceDirection.Value = value;
            }
        }

        /// <summary>
        /// K0, R, L, L2 and L3 have the same attribute names as on the SPRING element. A, V0, P0,
        /// P1 and Kappa appear only here.
        /// </summary>
        private readonly XAttributeTypedValueReference<double> k0;
        private readonly XAttributeTypedValueReference<double> r;
        private readonly XAttributeTypedValueReference<double> l;
        private readonly XAttributeTypedValueReference<double> a;
        private readonly XAttributeTypedValueReference<double> v0;
        private readonly XAttributeTypedValueReference<double> p0;
        private readonly XAttributeTypedValueReference<double> p1;
        private readonly XAttributeTypedValueReference<double> kappa;
        private readonly XAttributeTypedValueReference<double> l2;
        private readonly XAttributeTypedValueReference<double> l3;
        /// <summary>
        /// ForceDirection is the only int attribute here, so a fractional value cannot be stored
        /// through this property.
        /// </summary>
        private readonly XAttributeTypedValueReference<int> forceDirection;

        /// <summary>
        /// The default name is HYDRO in the default namespace, which is the name CbsTypeElement
        /// uses for this child.
        /// </summary>
        public CounterBalanceSystemHydroElement() : this(AxisDataDocument.DefaultNamespace + "HYDRO")
        {
        }

        public CounterBalanceSystemHydroElement(XName name) : this(new XElement(name))
        {
        }

        /// <summary>
        /// The attribute wrappers are bound here, after the base constructor has set Element. The
        /// property accessors use these readonly fields. Attribute names are case-sensitive and
        /// must match the strings exactly, for example "Kappa" and "L2".
        /// </summary>
        public CounterBalanceSystemHydroElement(XElement element) : base(element)
        {
            this.k0 = new XAttributeTypedValueReference<double>(Element, "K0");
            this.r = new XAttributeTypedValueReference<double>(Element, "R");
            this.l = new XAttributeTypedValueReference<double>(Element, "L");
            this.a = new XAttributeTypedValueReference<double>(Element, "A");
            this.v0 = new XAttributeTypedValueReference<double>(Element, "V0");
            this.p0 = new XAttributeTypedValueReference<double>(Element, "P0");
            this.p1 = new XAttributeTypedValueReference<double>(Element, "P1");
            this.kappa = new XAttributeTypedValueReference<double>(Element, "Kappa");
            this.l2 = new XAttributeTypedValueReference<double>(Element, "L2");
            this.l3 = new XAttributeTypedValueReference<double>(Element, "L3");
            this.forceDirection = new XAttributeTypedValueReference<int>(Element, "ForceDirection");
        }
    }
}
