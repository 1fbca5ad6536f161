using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    /// <summary>
    /// Represents the <see cref="KrcAxesModelControlDataElement"/>.
    /// </summary>
    public class KrcAxesModelControlDataElement
    {
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesModelControlDataElement"/> class.
        /// </summary>
        /// <param name="element">The element <see cref="XElement"/>.</param>
        public KrcAxesModelControlDataElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesModelControlDataElement"/> class.
        /// </summary>
        public KrcAxesModelControlDataElement()
        {
            // The new element is detached from any document.
            this.element = new XElement("ModelControlData");
        }

        /// <summary>
        /// Gets or sets the AxesActivated.
        /// </summary>
        public int AxesActivated 
        {
            get
            {
                // A missing value reads as 0, so no axis is activated, unlike the brake test
                // default of 0x3F.
                return this.element.GetAttributeValue("AxesActivated", 0);
            }

            set
            {
                this.element.SetAttributeValue("AxesActivated", value);
            }
        }

        /// <summary>
        /// Gets or sets the GainTabFile.
        /// </summary>
        public string GainTabFile
        {
            get { return this.element.GetAttributeValue("GainTabFile"); }
            // Setting null removes the attribute.
            set { this.element.SetAttributeValue("GainTabFile", value);}
        }

        /// <summary>
        /// The IsActivated.
        /// </summary>
        /// <param name="axisIndex">The axisIndex<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool IsActivated(int axisIndex)
        {
         // Same bit layout as the brake test. Example: 6 (binary 110) activates axes 1 and 2. An
         // index outside 0 to 31 throws.
         return new System.Collections.BitArray(new int[]{this.AxesActivated})[axisIndex];
        }

        /// <summary>
        /// The ToXElement.
        /// </summary>
        /// <returns>The <see cref="XElement"/>.</returns>
        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
