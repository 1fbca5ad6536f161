using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// A six-value frame made of the double attributes x, y, z and a, b, c.
    /// </summary>
    public class FrameTypeElement : XElementBase
    {
        /// <summary>
        /// Gets or sets the 'x' attribute on the element.
        /// </summary>
        public double? X
        {
            get
            {
                return this.x.Value;
            }
            set
            {
                this.x.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'y' attribute on the element.
        /// </summary>
        public double? Y
        {
            get
            {
                return this.y.Value;
            }
            set
            {
                this.y.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'z' attribute on the element.
        /// </summary>
        public double? Z
        {
            get
            {
                return this.z.Value;
            }
            set
            {
                this.z.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'a' attribute on the element.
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
        /// Gets or sets the 'b' attribute on the element.
        /// </summary>
        public double? B
        {
            get
            {
                return this.b.Value;
            }
            set
            {
                this.b.Value = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'c' attribute on the element.
        /// </summary>
        public double? C
        {
            get
            {
                return this.c.Value;
            }
            set
            {
                this.c.Value = value;
            }
        }

        private readonly XAttributeTypedValueReference<double> x;
        private readonly XAttributeTypedValueReference<double> y;
        private readonly XAttributeTypedValueReference<double> z;
        private readonly XAttributeTypedValueReference<double> a;
        private readonly XAttributeTypedValueReference<double> b;
        private readonly XAttributeTypedValueReference<double> c;

        /// <summary>
        /// The parameterless constructor names the element CM-Frame. Use the XName or XElement
        /// overload for any other frame element.
        /// </summary>
        public FrameTypeElement() : this(AxisDataDocument.DefaultNamespace + "CM-Frame")
        {
        }

        public FrameTypeElement(XName name) : this(new XElement(name))
        {
        }

        public FrameTypeElement(XElement element) : base(element)
        {
            // The attribute names are lowercase and the properties uppercase. XML names are
            // case-sensitive, so "x" and "X" would be different attributes.
            this.x = new XAttributeTypedValueReference<double>(Element, "x");
            this.y = new XAttributeTypedValueReference<double>(Element, "y");
            this.z = new XAttributeTypedValueReference<double>(Element, "z");
            this.a = new XAttributeTypedValueReference<double>(Element, "a");
            this.b = new XAttributeTypedValueReference<double>(Element, "b");
            this.c = new XAttributeTypedValueReference<double>(Element, "c");
        }
    }
}
