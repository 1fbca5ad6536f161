using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{   
    /// <summary>
    /// The CFCoreAxisConfigurationElement is a helper class for managing an AxisConfiguration type element from CFCore.xml.
    /// Each instance contains the AxisConfiguration element, and a list of all the Axis types' XElement instances for the document.
    /// This class exposes methods to transform all the elements into a collection of from the underlying XML, and transform back to the underlying XML.
    /// </summary>
    public class CFCoreAxisConfigurationElement
    {
        private readonly XElement element;
        /// <summary>
        /// Built once from the XML. After that, edits to this list, not to the XML, decide what
        /// ToXElement writes.
        /// </summary>
        private IList<CFCoreAxisElement> axis;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreAxisConfigurationElement" />.
        /// This constructor can be called when you do want to create a new AxisConfiguration element for CFCore configuration.
        /// The document instance will have the underlying <see cref="XElement"/> created and the <see cref="IList{T}" /> will be an empty list of Axis typed elements.
        /// You can then add new element to the list, to manipulate the CFCore newly created instance.
        /// </summary>
        public CFCoreAxisConfigurationElement()
        {
            this.element = new XElement("AxisConfiguration");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreAxisConfigurationElement" />.
        /// The constructor is provided when the axis configuration element is available, like when reading an existing CFCore.xml
        /// </summary>
        /// <param name="element">The axis configuration element.</param>
        /// <exception cref="ArgumentNullException">If the element is null.</exception>
        public CFCoreAxisConfigurationElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the axis defined in the element, or an empty list if there are no axis elements under the underlying xml element.
        /// </summary>
        public IList<CFCoreAxisElement> Axis
        {
            get
            {
                if (this.axis == null)
                {
                    // Only direct Axis children are used. An element with no Axis children gives
                    // an empty list, not null.
                    this.axis = this.element.Elements("Axis").Select(x => new CFCoreAxisElement(x)).ToList();
                }

                return this.axis;
            }
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// When this method is called all current <see cref="Axis"/> elements will be added to the underlying XElement.
        /// Calling this will resolve the state of the AxisConfiguration object and it's children.
        /// </summary>
        /// <returns>The axisconfiguration element for this instance.</returns>
        public XElement ToXElement()
        {
            // Build the Axis list from the XML before the nodes are removed.
            var axisElements = this.Axis;
            // clear up the nodes and removes the previous datum for the axis type elements used in CFCore.
            this.element.Elements().Remove();
            foreach (var axisElement in axisElements)
            {
                this.element.Add(axisElement.ToXElement());
            }

            return this.element;
        }
    }
}
