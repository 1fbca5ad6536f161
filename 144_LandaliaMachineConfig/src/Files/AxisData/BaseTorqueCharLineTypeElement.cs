/*
 * Wraps an XML element that holds a list of SpeedTorque children followed by optional x-Axis and
 * y-Axis children, and exposes them as typed wrappers. The constructor builds one helper per child
 * kind. Each helper gets the parent element, the child's name in the base class's Namespace, a
 * factory that wraps a raw XElement, and an insertion delegate that decides where a new child
 * goes. The delegates chain off one another, so they encode the order SpeedTorque, x-Axis, y-Axis.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    public class BaseTorqueCharLineTypeElement : XElementBase
    {
        /// <summary>
        /// Creates a fresh element with the given name and passes it on to the XElement
        /// constructor, which sets up the helpers.
        /// </summary>
        public BaseTorqueCharLineTypeElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Wraps an existing element, so the helpers read and write that element's own children.
        /// </summary>
        public BaseTorqueCharLineTypeElement(XElement element)
            : base(element)
        {
            XName speedTorqueElementName = Namespace + "SpeedTorque";
            // New SpeedTorque children are inserted first, ahead of either axis element.
            this.speedTorque = new XElementSequence<SpeedTorqueElement>(
                Element, 
                speedTorqueElementName, 
                x => new SpeedTorqueElement(x), 
                (p, e) => p.AddFirst(e));

            XName xAxisElementName = Namespace + "x-Axis";
            // The insertion delegate names SpeedTorque as the sibling that a new x-Axis is placed
            // after. The lambda captures the local name computed just above, so that name must be
            // built first.
            this.xaxis = new XElementReference<XAxisTorqueCharLineElement>(
                Element, 
                xAxisElementName, 
                x => new XAxisTorqueCharLineElement(x), 
                (p, e) => p.AddAfter(e, speedTorqueElementName));

            XName yAxisElementName = Namespace + "y-Axis";
            // A new y-Axis follows x-Axis, which completes the order.
            this.yaxis = new XElementReference<YAxisTorqueCharLineElement>(
                Element, 
                yAxisElementName, 
                x => new YAxisTorqueCharLineElement(x), 
                (p, e) => p.AddAfter(e, xAxisElementName));
        }

        private readonly XElementSequence<SpeedTorqueElement> speedTorque;
        private readonly XElementReference<XAxisTorqueCharLineElement> xaxis;
        private readonly XElementReference<YAxisTorqueCharLineElement> yaxis;

        /// <summary>
        /// Returns the sequence helper itself, typed as ICollection, rather than a separate list.
        /// </summary>
        public ICollection<SpeedTorqueElement> SpeedTorques
        {
            get
            {
                return this.speedTorque;
            }
        }

        public SpeedTorqueElement CreateSpeedTorque()
        {
            return this.speedTorque.Create();
        }

        public XAxisTorqueCharLineElement XAxis
        {
            get
            {
                return this.xaxis.Value;
            }
            set
            {
                this.xaxis.Value = value;
            }
        }

        public XAxisTorqueCharLineElement CreateXAxis()
        {
            return this.xaxis.Create();
        }

        public YAxisTorqueCharLineElement YAxis
        {
            get
            {
                return this.yaxis.Value;
            }
            set
            {
                this.yaxis.Value = value;
            }
        }

        public YAxisTorqueCharLineElement CreateYAxis()
        {
            return this.yaxis.Create();
        }
    }
}
