/*
 * Wraps a FlangeLoad element with three optional children, Mass, CM-Frame and Inertia, each in its
 * own typed class. The child helpers carry insertion delegates that put Mass first, CM-Frame after
 * Mass, and Inertia after Mass or CM-Frame. Each child has a property to get or assign it and a
 * Create method that builds it through its helper.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class FlangeLoadElement : XElementBase
    {
        public FlangeLoadElement()
            : this(AxisDataDocument.DefaultNamespace + "FlangeLoad")
        {
        }

        public FlangeLoadElement(XName name)
            : this(new XElement(name))
        {
        }

        public FlangeLoadElement(XElement element)
            : base(element)
        {
            XName massElementName = Namespace + "Mass";
            // Mass is inserted as the first child.
            this.mass = new XElementReference<MassTypeElement>(
                Element,
                massElementName,
                x => new MassTypeElement(x),
                (p, e) => p.AddFirst(e));

            // CM-Frame is also the name FrameTypeElement uses when it is constructed without
            // arguments, so both ways of creating the child give the same element name.
            XName cmFrameElementName = Namespace + "CM-Frame";
            this.cmFrame = new XElementReference<FrameTypeElement>(
                Element, 
                cmFrameElementName, 
                x => new FrameTypeElement(x), 
                (p, e) => p.AddAfter(e, massElementName));
            
            XName inertiaElementName = Namespace + "Inertia";
            // Inertia's delegate lists both Mass and CM-Frame as siblings to follow.
            this.inertia = new XElementReference<InertiaTypeElement>(
                Element, 
                inertiaElementName, 
                x => new InertiaTypeElement(x), 
                (p, e) => p.AddAfter(e, massElementName, cmFrameElementName));
        }

        private readonly XElementReference<FrameTypeElement> cmFrame;
        private readonly XElementReference<InertiaTypeElement> inertia;
        private readonly XElementReference<MassTypeElement> mass;

        public FrameTypeElement CmFrame
        {
            get
            {
                return this.cmFrame.Value;
            }
            set
            {
                this.cmFrame.Value = value;
            }
        }

        /// <summary>
        /// Creation goes through the helper, so the new CM-Frame is placed by the delegate set in
        /// the constructor.
        /// </summary>
        public FrameTypeElement CreateCmFrame()
        {
            return this.cmFrame.Create();
        }

        public InertiaTypeElement Inertia
        {
            get
            {
                return this.inertia.Value;
            }
            set
            {
                this.inertia.Value = value;
            }
        }

        public InertiaTypeElement CreateInertia()
        {
            return this.inertia.Create();
        }

        public MassTypeElement Mass
        {
            get
            {
                return this.mass.Value;
            }
            set
            {
                this.mass.Value = value;
            }
        }

        /// <summary>
        /// Mass is built by its helper and inserted as the first child.
        /// </summary>
        public MassTypeElement CreateMass()
        {
            return this.mass.Create();
        }
    }
}
