/*
 * Wraps the CBS element. It exposes an Enabled attribute and optional HYDRO and SPRING children as
 * typed wrappers. The child helpers receive insertion delegates, so a new HYDRO goes first and a
 * new SPRING goes after HYDRO. The parameterless constructor builds a CBS element in
 * AxisDataDocument.DefaultNamespace.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class CbsTypeElement : XElementBase
    {
        /// <summary>
        /// All three constructors end in the XElement one, which is the only place the helpers are
        /// created.
        /// </summary>
        public CbsTypeElement()
            : this(AxisDataDocument.DefaultNamespace + "CBS")
        {
        }

        public CbsTypeElement(XName name)
            : this(new XElement(name))
        {
        }

        public CbsTypeElement(XElement element)
            : base(element)
        {
            XName hydroElementName = Namespace + "HYDRO";
            // When HYDRO is created, it is placed as the first child.
            this.hydro = new XElementReference<CounterBalanceSystemHydroElement>(
                Element,
                hydroElementName, 
                x => new CounterBalanceSystemHydroElement(x), 
                (p, e) => p.AddFirst(e));

            XName springElementName = Namespace + "SPRING";
            // SPRING is placed after its HYDRO sibling; the lambda captures hydroElementName from
            // above.
            this.spring = new XElementReference<CounterBalanceSystemSpringElement>(
                Element, 
                springElementName, 
                x => new CounterBalanceSystemSpringElement(x), 
                (p, e) => p.AddAfter(e, hydroElementName));

            // XML attribute names are case-sensitive, so "Enabled" must match the document's
            // spelling exactly.
            this.enabled = new XAttributeTypedValueReference<bool>(Element, "Enabled");
        }

        private readonly XAttributeTypedValueReference<bool> enabled;
        private readonly XElementReference<CounterBalanceSystemHydroElement> hydro;
        private readonly XElementReference<CounterBalanceSystemSpringElement> spring;

        /// <summary>
        /// Gets or sets the 'Enabled' attribute on the element.
        /// </summary>
        public bool? Enabled
        {
            get
            {
                return this.enabled.Value;
            }
            set
            {
                this.enabled.Value = value;
            }
        }

        public CounterBalanceSystemHydroElement Hydro
        {
            get
            {
                return this.hydro.Value;
            }
            set
            {
                this.hydro.Value = value;
            }
        }

        /// <summary>
        /// Creation goes through the helper, which uses the factory and insertion delegate given in
        /// the constructor.
        /// </summary>
        public CounterBalanceSystemHydroElement CreateHydro()
        {
            return this.hydro.Create();
        }
        
        public CounterBalanceSystemSpringElement Spring
        {
            get
            {
                return this.spring.Value;
            }
            set
            {
                this.spring.Value = value;
            }
        }

        public CounterBalanceSystemSpringElement CreateSpring()
        {
            return this.spring.Create();
        }
    }
}
