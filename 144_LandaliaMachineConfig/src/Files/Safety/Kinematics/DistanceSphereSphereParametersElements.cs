/*
 * Wraps XML elements that describe a sphere as X, Y and Z coordinate children plus a radius child.
 * The subclasses for the robot base sphere and the robot flange sphere differ only in their
 * default element name. Properties read and write children of the wrapped element through
 * references set up in the constructor. X is added with AddFirst, and each later child is placed
 * after the names declared before it, so the delegates encode the order X, Y, Z, radius.
 */
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    using System.Xml.Linq;

    using Landalia.MachineConfig.Tools;

    /// <summary>
    /// Base for both sphere wrappers; it needs an explicit name or element.
    /// </summary>
    public class BaseSphereParametersElement : XElementBase
    {
        private readonly XElementReference<XFixed64Element> x;

        private readonly XElementReference<YFixed64Element> y;

        private readonly XElementReference<ZFixed64Element> z;

        /// <summary>
        /// Holds the radius as raw text, while the coordinates get typed wrappers.
        /// </summary>
        private readonly XElementValueReference radius;

        public BaseSphereParametersElement(XName name)
            : this(new XElement(name))
        {
        }

        public BaseSphereParametersElement(XElement element)
            : base(element)
        {
            {
                XName xElementName = this.Namespace + "X";
                this.x = new XElementReference<XFixed64Element>(this.Element, xElementName, x => new XFixed64Element(x), (p, e) => p.AddFirst(e));
                XName yElementName = this.Namespace + "Y";
                this.y = new XElementReference<YFixed64Element>(this.Element, yElementName, x => new YFixed64Element(x), (p, e) => p.AddAfter(e, xElementName));
                XName zElementName = this.Namespace + "Z";
                this.z = new XElementReference<ZFixed64Element>(this.Element, zElementName, x => new ZFixed64Element(x), (p, e) => p.AddAfter(e, xElementName, yElementName));
                // The radius name is lowercase while the coordinate names are capitals; the
                // literal must match the XML exactly, because XName comparison is case-sensitive.
                XName radiusElementName = this.Namespace + "radius";
                this.radius = new XElementValueReference(this.Element, radiusElementName, (p, e) => p.AddAfter(e, xElementName, yElementName, zElementName));
            }
        }

        public XFixed64Element X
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

        public YFixed64Element Y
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

        public ZFixed64Element Z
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
        /// Returns and stores the text as it is; parsing or validating the number is left to the
        /// caller.
        /// </summary>
        public string Radius
        {
            get
            {
                return this.radius.Value;
            }

            set
            {
                this.radius.Value = value;
            }
        }

        /// <summary>
        /// Only the coordinates have Create methods; the radius is set through the Radius string.
        /// </summary>
        public XFixed64Element CreateX()
        {
            return this.x.Create();
        }

        public YFixed64Element CreateY()
        {
            return this.y.Create();
        }

        public ZFixed64Element CreateZ()
        {
            return this.z.Create();
        }
    }

    /// <summary>
    /// Default element name is robotBaseSphere.
    /// </summary>
    public class RobotBaseSphereSphereParametersElement : BaseSphereParametersElement
    {
        public RobotBaseSphereSphereParametersElement()
            : this(KinematicsDocument.DefaultNamespace + "robotBaseSphere")
        {
        }

        public RobotBaseSphereSphereParametersElement(XName name)
            : this(new XElement(name))
        {
        }

        public RobotBaseSphereSphereParametersElement(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// Default element name is robotFlangeSphere.
    /// </summary>
    public class RobotFlangeSphereSphereParametersElement : BaseSphereParametersElement
    {
        public RobotFlangeSphereSphereParametersElement()
            : this(KinematicsDocument.DefaultNamespace + "robotFlangeSphere")
        {
        }

        public RobotFlangeSphereSphereParametersElement(XName name)
            : this(new XElement(name))
        {
        }

        public RobotFlangeSphereSphereParametersElement(XElement element)
            : base(element)
        {
        }
    }
}
