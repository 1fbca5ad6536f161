/*
 * Wraps the DynDat element: an XsdVersion string attribute, an optional FlangeLoad child, lists of
 * Axis and Chain children, and an optional Platform child. Each child helper gets an insertion
 * delegate that names the siblings a new child must follow. Together the delegates encode the
 * order FlangeLoad, Axis, Chain, Platform. Axis and Chain are exposed as ICollection views backed
 * by the sequence helpers, with Create methods that add a new child. FlangeLoad is reached only
 * through its property.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class DynDatElement : XElementBase
    {
        public DynDatElement()
            : this(AxisDataDocument.DefaultNamespace + "DynDat")
        {
        }

        public DynDatElement(XName name)
            : this(new XElement(name))
        {
        }

        public DynDatElement(XElement element)
            : base(element)
        {
            this.xsdVersion = new XAttributeValueReference(Element, "XsdVersion");

            XName flangeLoadElementName = Namespace + "FlangeLoad";
            // FlangeLoad is inserted as the first child.
            this.flangeLoad = new XElementReference<FlangeLoadElement>(
                Element, 
                flangeLoadElementName, 
                x => new FlangeLoadElement(x), 
                (p, e) => p.AddFirst(e));

            XName axisElementName = Namespace + "Axis";
            // A new Axis is placed after FlangeLoad.
            this.axis = new XElementSequence<AxisElement>(
                Element, 
                axisElementName, 
                x => new AxisElement(x), 
                (p, e) => p.AddAfter(e, flangeLoadElementName));

            XName chainElementName = Namespace + "Chain";
            // A new Chain is placed after the Axis siblings.
            this.chain = new XElementSequence<ChainElement>(
                Element, 
                chainElementName, 
                x => new ChainElement(x), 
                (p, e) => p.AddAfter(e, axisElementName));

            XName platformElementName = Namespace + "Platform";
            // Unlike the single-name delegates above, Platform receives both the Axis and Chain
            // names as siblings to follow.
            this.platform = new XElementReference<PlatformElement>(
                Element,
                platformElementName,
                x => new PlatformElement(x),
                (p, e) => p.AddAfter(e, axisElementName, chainElementName));
        }

        private readonly XElementSequence<AxisElement> axis;
        private readonly XElementSequence<ChainElement> chain;
        private readonly XElementReference<FlangeLoadElement> flangeLoad;
        private readonly XElementReference<PlatformElement> platform;
        private readonly XAttributeValueReference xsdVersion;

        /// <summary>
        /// The property is named Axis, but it returns the whole sequence helper, which can hold any
        /// number of Axis elements.
        /// </summary>
        public ICollection<AxisElement> Axis
        {
            get
            {
                return this.axis;
            }
        }

        /// <summary>
        /// Builds the new Axis through the sequence helper, using its factory and insertion
        /// delegate.
        /// </summary>
        public AxisElement CreateAxis()
        {
            return this.axis.Create();
        }

        public ICollection<ChainElement> Chains
        {
            get
            {
                return this.chain;
            }
        }

        public ChainElement CreateChain()
        {
            return this.chain.Create();
        }

        public FlangeLoadElement FlangeLoad
        {
            get
            {
                return this.flangeLoad.Value;
            }
            set
            {
                this.flangeLoad.Value = value;
            }
        }

        public PlatformElement Platform
        {
            get
            {
                return this.platform.Value;
            }
            set
            {
                this.platform.Value = value;
            }
        }

        public PlatformElement CreatePlatform()
        {
            return this.platform.Create();
        }

        /// <summary>
        /// XsdVersion is kept as a plain string and is not parsed.
        /// </summary>
        public string XsdVersion
        {
            get
            {
                return this.xsdVersion.Value;
            }
            set
            {
                this.xsdVersion.Value = value;
            }
        }
    }
}
