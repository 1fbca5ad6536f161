using System;
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    /// <summary>
    /// Represents the <see cref="KrcAxesMeasureChannelElement" />.
    /// </summary>
    /// <seealso cref="KrcAxesElement" />
    public class KrcAxesMeasureChannelElement
    {
        private readonly XElement element;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesMeasureChannelElement" /> class.
        /// </summary>
        /// <param name="element">The <see cref="XElement" /> to attach.</param>
        /// <exception cref="ArgumentNullException">element is null.</exception>
        public KrcAxesMeasureChannelElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesMeasureChannelElement"/> class.
        /// </summary>
        /// <param name="id">Id of the channel.</param>
        public KrcAxesMeasureChannelElement(int id)
        {
            // The new element is detached. It reaches the file only when added to
            // MeasureChannels.MeasureChannel and written through its ToXElement.
            this.element = new XElement("MeasureChannel", new XAttribute("ID", id));
        }

        /// <summary>
        /// Gets or sets the sensor identifier.
        /// </summary>
        /// <value>
        /// The sensor identifier.
        /// </value>
        public string ID
        {
            get
            {
                return this.element.GetAttributeValue("ID");
            }

            set
            {
                // Setting null removes the attribute.
                this.element.SetAttributeValue("ID", value);
            }
        }
        
        /// <summary>
        /// Converts the <see cref="KrcAxesMeasureChannelElement"/> to an <see cref="XElement"/>.
        /// </summary>
        /// <returns>The converted <see cref="XElement"/></returns>
        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
