using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    /// <summary>
    /// Represents the <see cref="KrcAxesAxesElement" />.
    /// </summary>
    /// <seealso cref="KrcAxesFile" />
    /// <seealso cref="KrcAxesElement" />
    public class KrcAxesAxesElement
    {
        private XElement element;
        private IList<KrcAxesAxisElement> axisList;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesAxesElement" /> class.
        /// </summary>
        /// <param name="element">The <see cref="XElement" /> to attach.</param>
        /// <exception cref="ArgumentNullException">element is null.</exception>
        public KrcAxesAxesElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the axis list.
        /// NOTE the existing order of the KrcAxesAxisElements must be preserved (!)
        /// </summary>
        /// <value>
        /// The axis list.
        /// </value>
        public IList<KrcAxesAxisElement> AxisList
        {
            get
            {
                // Built once from the Axis children in document order and cached. Adding to this
                // list does not add XML elements.
                return axisList ?? (axisList = element.Elements("Axis").Select(x => new KrcAxesAxisElement(x)).ToList());
            }
        }

        /// <summary>
        /// Gets the axes wiht the specified id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The list of <see cref="KrcAxesAxisElement"/>.</returns>
        public IEnumerable<KrcAxesAxisElement> GetAxes(int id)
        {
            // Several axes may share one ID. The result is evaluated lazily.
            return AxisList.Where(a => a.ID == id);
        }

        /// <summary>
        /// Gets the axis with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The single axis.</returns>
        public KrcAxesAxisElement GetAxis(string name)
        {
            // Throws when two axes have the same StandAlone name ignoring case. Every axis needs a
            // StandAlone child, or StandAlone throws.
            return AxisList.SingleOrDefault(a => string.Equals(a.StandAlone.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
