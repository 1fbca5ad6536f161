using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    /// <summary>
    /// The attribute name SdoPollIntervall must match the XML spelling exactly.
    /// </summary>
    internal class CommonConfig
    {
        private readonly XElement element;
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonConfig"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public CommonConfig(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        /// <summary>
        /// Gets the SDO poll interval.
        /// </summary>
        /// <value>
        /// The SDO poll interval.
        /// </value>
        public double SdoPollIntervall => element.GetAttributeValue<double>("SdoPollIntervall");

        /// <summary>
        /// Converts to xelement.
        /// </summary>
        /// <returns>
        /// Element
        /// </returns>
        public XElement ToXElement()
        {
            // Returns the wrapped element itself, so edits to it change the document.
            return element;
        }
    }
}
