using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Collections.ObjectModel;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// The MMAxisAdapterAxesElement class is a container of Axis elements from MMAxisAdapter.xml.
    /// </summary>
    public class MMAxisAdapterAxesElement
    {
        /// <summary>
        /// Wraps the Axes node in place. Added axes go straight into this element.
        /// </summary>
        private readonly XElement element;
        /// <summary>
        /// A lazily built snapshot of the Axis nodes. It is cleared whenever axes are added through
        /// AddAxis.
        /// </summary>
        private ReadOnlyCollection<MMAxisAdapterAxisElement> axis;

        /// <summary>
        /// Initializes a new instance of the <see cref="MMAxisAdapterAxesElement"/> class.
        /// </summary>
        /// <param name="element">The root axes element.</param>
        public MMAxisAdapterAxesElement(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// </summary>
        /// <returns>The Axes element for this instance.</returns>
        public XElement ToXElement()
        {
            return this.element;
        }

        /// <summary>
        /// Gets all the Axis elements as a read-only collection.
        /// </summary>
        /// <value>An element for each Axis title in the axes element.</value>
        public ReadOnlyCollection<MMAxisAdapterAxisElement> Axis
        {
            get
            {
                if (this.axis == null)
                {
                    var list = new List<MMAxisAdapterAxisElement>();
                    // Uses Descendants, so Axis nodes at any depth are included, not only direct
                    // children. Nodes added to the XML by other means are not seen until the cache
                    // is cleared.
                    foreach (var node in this.element.Descendants("Axis"))
                    {
                        if (node != null)
                        {
                            list.Add(new MMAxisAdapterAxisElement(node));
                        }
                    }

                    this.axis = new ReadOnlyCollection<MMAxisAdapterAxisElement>(list);
                }

                return this.axis;
            }
        }

        /// <summary>
        /// Adds the given axis element to the axes element.
        /// This resets any caches for Axis list.
        /// </summary>
        /// <param name="axisToAdd">The axis to add.</param>
        public void AddAxis(MMAxisAdapterAxisElement axisToAdd)
        {
            this.axis = null; // need to requery as we are about to add to the list of axis nodes
            // The argument must not be null, since ToXElement is called on it directly.
            this.element.Add(axisToAdd.ToXElement());
        }
    }
}
