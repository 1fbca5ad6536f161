/*
 * Wraps XML elements that describe a frame as three unsigned integer children A, B and C, followed
 * by the coordinate children X, Y and Z. Two subclasses differ only in their default element name.
 * Each property reads and writes a child of the wrapped element through a reference object built
 * in the constructor, and the XML tree holds all the values. The insertion delegates fix the child
 * order: A is added with AddFirst, and each later child is placed with AddAfter, given the names
 * of every child declared before it.
 */
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    using System.Xml.Linq;

    using Landalia.MachineConfig.Tools;

    /// <summary>
    /// Base for the frame wrappers; it has no parameterless constructor, so the caller or a
    /// subclass must supply the element name or an existing element.
    /// </summary>
    public class BaseFrameElement : XElementBase
    {
        /// <summary>
        /// The A, B and C children are read and written as nullable unsigned integers.
        /// </summary>
        private readonly XElementTypedValueReference<uint> a;

        private readonly XElementTypedValueReference<uint> b;

        private readonly XElementTypedValueReference<uint> c;

        /// <summary>
        /// The X, Y and Z children are each wrapped in their own typed coordinate element, using
        /// the factory lambda given in the constructor.
        /// </summary>
        private readonly XElementReference<XFixed64Element> x;

        private readonly XElementReference<YFixed64Element> y;

        private readonly XElementReference<ZFixed64Element> z;

        /// <summary>
        /// Builds a new empty element with the given name and wraps it through the XElement
        /// overload.
        /// </summary>
        public BaseFrameElement(XName name)
            : this(new XElement(name))
        {
        }

        public BaseFrameElement(XElement element)
            : base(element)
        {
            {
                // Each name variable is reused in the AddAfter lists of all later children, so a
                // new child declared between two others must have its name added to every list
                // after it.
                XName aElementName = this.Namespace + "A";
                this.a = new XElementTypedValueReference<uint>(this.Element, aElementName, (p, e) => p.AddFirst(e));
                XName bElementName = this.Namespace + "B";
                this.b = new XElementTypedValueReference<uint>(this.Element, bElementName, (p, e) => p.AddAfter(e, aElementName));
                XName cElementName = this.Namespace + "C";
                this.c = new XElementTypedValueReference<uint>(this.Element, cElementName, (p, e) => p.AddAfter(e, aElementName, bElementName));
                XName xElementName = this.Namespace + "X";
                this.x = new XElementReference<XFixed64Element>(this.Element, xElementName, x => new XFixed64Element(x), (p, e) => p.AddAfter(e, aElementName, bElementName, cElementName));
                XName yElementName = this.Namespace + "Y";
                this.y = new XElementReference<YFixed64Element>(this.Element, yElementName, x => new YFixed64Element(x), (p, e) => p.AddAfter(e, aElementName, bElementName, cElementName, xElementName));
                XName zElementName = this.Namespace + "Z";
                this.z = new XElementReference<ZFixed64Element>(this.Element, zElementName, x => new ZFixed64Element(x), (p, e) => p.AddAfter(e, aElementName, bElementName, cElementName, xElementName, yElementName));
            }
        }

        /// <summary>
        /// The getter and setter pass straight through to the reference; nothing here checks the
        /// range or whether the child is present.
        /// </summary>
        public uint? A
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

        public uint? B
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

        public uint? C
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

        /// <summary>
        /// Returns and accepts the typed wrapper that the factory passed in the constructor
        /// produces.
        /// </summary>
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
        /// Delegates to the reference's Create, which was given the XFixed64Element factory;
        /// CreateY and CreateZ work the same way for their children.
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
    /// Has the same child layout as BaseFrameElement; the parameterless constructor names the
    /// element transformationParameters in the kinematics default namespace.
    /// </summary>
    public class TransformationParametersFrameElement : BaseFrameElement
    {
        public TransformationParametersFrameElement()
            : this(KinematicsDocument.DefaultNamespace + "transformationParameters")
        {
        }

        public TransformationParametersFrameElement(XName name)
            : this(new XElement(name))
        {
        }

        public TransformationParametersFrameElement(XElement element)
            : base(element)
        {
        }
    }

    /// <summary>
    /// Has the same layout, with the default element name robotFlange.
    /// </summary>
    public class RobotFlangeFrameElement : BaseFrameElement
    {
        public RobotFlangeFrameElement()
            : this(KinematicsDocument.DefaultNamespace + "robotFlange")
        {
        }

        public RobotFlangeFrameElement(XName name)
            : this(new XElement(name))
        {
        }

        public RobotFlangeFrameElement(XElement element)
            : base(element)
        {
        }
    }
}
