using Landalia.MachineConfig.Tools;
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    /// <summary>
    /// Represents the <see cref="KrcAxesStandAloneElement"/>.
    /// </summary>
    public class KrcAxesStandAloneElement
    {
        private const string elementName = "StandAlone";
        private readonly XElement element;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesStandAloneElement" /> class.
        /// </summary>
        /// <param name="element">The <see cref="XElement" />.</param>
        public KrcAxesStandAloneElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesStandAloneElement"/> class.
        /// </summary>
        public KrcAxesStandAloneElement()
        {
            // The new element is detached from any Axis.
            this.element = new XElement(elementName);
        }

        /// <summary>
        /// Gets or sets the dynamic model name.
        /// </summary>
        public string Name
        {
            // GetAxis compares this name ignoring case, so names must stay unique across axes.
            // Setting null removes the attribute.
            get { return this.element.GetAttributeValue("Name"); }
            set { this.element.SetAttributeValue("Name", value); }
        }

        /// <summary>
        /// Converts the <see cref="KrcAxesStandAloneElement"/> to an <see cref="XElement"/>.
        /// </summary>
        /// <returns>The converted <see cref="XElement"/>.</returns>
        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
