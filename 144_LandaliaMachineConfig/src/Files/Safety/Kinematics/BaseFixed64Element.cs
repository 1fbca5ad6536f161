/*
 * Defines a base wrapper for elements made of three child values: integral and decimal as int, and
 * decimalDigits as uint. A family of subclasses differ only in the element name they create by
 * default. Every subclass shares the base's child handling, so a change in the base constructor
 * affects all of them. The insertion callbacks place the children in the order integral, decimal,
 * decimalDigits.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    /// <summary>
    /// There is no parameterless constructor, so a caller must name the element or pass an existing
    /// XElement; only the subclasses supply a default name.
    /// </summary>
    public class BaseFixed64Element : XElementBase
    {
        /// <summary>
        /// Each field is a typed value reference bound to one child of this.Element. The properties
        /// below pass values straight through and are nullable on both sides.
        /// </summary>
        private readonly XElementTypedValueReference<int> integralValue;
        private readonly XElementTypedValueReference<int> decimalValue;
        private readonly XElementTypedValueReference<uint> decimalDigits;

        public BaseFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// The child local names are fixed here, the same for every subclass and element name; only
        /// this.Namespace is prefixed to them.
        /// </summary>
        public BaseFixed64Element(XElement element)
            : base(element)
        {
            var integralElementName = this.Namespace + "integral";
            // integral is added with AddFirst, so it heads the children.
            this.integralValue = new XElementTypedValueReference<int>(
                this.Element, 
                integralElementName,
                (p, e) => p.AddFirst(e));

            var decimalElementName = this.Namespace + "decimal";
            // decimal names integral in AddAfter, and decimalDigits below names both, so each
            // callback lists every earlier child.
            this.decimalValue = new XElementTypedValueReference<int>(
                this.Element, 
                decimalElementName,
                (p, e) => p.AddAfter(e, integralElementName));

            var decimalDigitsElementName = this.Namespace + "decimalDigits";
            this.decimalDigits = new XElementTypedValueReference<uint>(
                this.Element, 
                decimalDigitsElementName,
                (p, e) => p.AddAfter(e, integralElementName, decimalElementName));
        }

        public int? Integral
        {
            get
            {
                return this.integralValue.Value;
            }

            set
            {
                this.integralValue.Value = value;
            }
        }

        /// <summary>
        /// Returned as the stored int; this class never combines it with Integral or DecimalDigits.
        /// </summary>
        public int? Decimal
        {
            get
            {
                return this.decimalValue.Value;
            }

            set
            {
                this.decimalValue.Value = value;
            }
        }

        public uint? DecimalDigits
        {
            get
            {
                return this.decimalDigits.Value;
            }

            set
            {
                this.decimalDigits.Value = value;
            }
        }
    }

    /// <summary>
    /// By default it creates torqueAccuracy in KinematicsDocument.DefaultNamespace. The XName and
    /// XElement constructors let the same three-child layout sit under any name.
    /// </summary>
    public class TorqueAccuracyFixed64Element : BaseFixed64Element
    {
        public TorqueAccuracyFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "torqueAccuracy")
        {
        }

        public TorqueAccuracyFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// The XElement constructor is where every chain ends. It passes the element to the base,
        /// which builds the three child references.
        /// </summary>
        public TorqueAccuracyFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// The default name is mass. Like every subclass in this file, it adds no members and only
    /// fixes the name.
    /// </summary>
    public class MassFixed64Element : BaseFixed64Element
    {
        public MassFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "mass")
        {
        }

        public MassFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public MassFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// centerOfMass_X, centerOfMass_Y and centerOfMass_Z are three separate classes with identical
    /// bodies, told apart only by their default names.
    /// </summary>
    public class CenterOfMassXFixed64Element : BaseFixed64Element
    {
        public CenterOfMassXFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "centerOfMass_X")
        {
        }

        public CenterOfMassXFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public CenterOfMassXFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class CenterOfMassYFixed64Element : BaseFixed64Element
    {
        public CenterOfMassYFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "centerOfMass_Y")
        {
        }

        public CenterOfMassYFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public CenterOfMassYFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class CenterOfMassZFixed64Element : BaseFixed64Element
    {
        public CenterOfMassZFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "centerOfMass_Z")
        {
        }

        public CenterOfMassZFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public CenterOfMassZFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// The six inertia classes cover inertia_XX, inertia_YY, inertia_ZZ, inertia_XY, inertia_XZ and
    /// inertia_YZ; each is a distinct type with the same three children.
    /// </summary>
    public class InertiaXxFixed64Element : BaseFixed64Element
    {
        public InertiaXxFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "inertia_XX")
        {
        }

        public InertiaXxFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public InertiaXxFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class InertiaYyFixed64Element : BaseFixed64Element
    {
        public InertiaYyFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "inertia_YY")
        {
        }

        public InertiaYyFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public InertiaYyFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class InertiaZzFixed64Element : BaseFixed64Element
    {
        public InertiaZzFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "inertia_ZZ")
        {
        }

        public InertiaZzFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public InertiaZzFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class InertiaXyFixed64Element : BaseFixed64Element
    {
        public InertiaXyFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "inertia_XY")
        {
        }

        public InertiaXyFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public InertiaXyFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class InertiaXzFixed64Element : BaseFixed64Element
    {
        public InertiaXzFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "inertia_XZ")
        {
        }

        public InertiaXzFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public InertiaXzFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class InertiaYzFixed64Element : BaseFixed64Element
    {
        public InertiaYzFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "inertia_YZ")
        {
        }

        public InertiaYzFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public InertiaYzFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// XFixed64Element, YFixed64Element and ZFixed64Element use the local names X, Y and Z in
    /// DefaultNamespace.
    /// </summary>
    public class XFixed64Element : BaseFixed64Element
    {
        public XFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "X")
        {
        }

        public XFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public XFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    public class YFixed64Element : BaseFixed64Element
    {
        public YFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "Y")
        {
        }

        public YFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public YFixed64Element(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// Like its siblings, its parameterless constructor chains through the XName one into the
    /// XElement one before the base sets up the children.
    /// </summary>
    public class ZFixed64Element : BaseFixed64Element
    {
        public ZFixed64Element()
            : this(KinematicsDocument.DefaultNamespace + "Z")
        {
        }

        public ZFixed64Element(XName name)
            : this(new XElement(name))
        {
        }

        public ZFixed64Element(XElement element)
            : base(element)
        {
        }
    }
}
