using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    /// <summary>
    /// Represents the <see cref="KrcAxesBrakeTestElement"/>.
    /// </summary>
    public class KrcAxesBrakeTestElement
    {
        /// <summary>
        /// Defines the Landalia.MachineConfig.Files.KrcAxes.KrcAxesBrakeTestElement.element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesBrakeTestElement"/> class.
        /// </summary>
        /// <param name="element">The element<see cref="XElement"/>.</param>
        public KrcAxesBrakeTestElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesBrakeTestElement"/> class.
        /// </summary>
        public KrcAxesBrakeTestElement()
        {
            // Named "Braketest", the name KrcAxesFile looks for.
            this.element = new XElement("Braketest");
        }

        /// <summary>
        /// Gets or sets the Activated.
        /// </summary>
        public bool Activated 
        {
            get
            {
                // A missing Activated attribute reads as false.
                return this.element.GetAttributeValue<bool>("Activated", false);
            }

            set
            {
                this.element.SetAttributeValue("Activated", value);
            }
        }

        /// <summary>
        /// Gets or sets the AxesActivated.
        /// </summary>
        public int AxesActivated 
        {
            get
            {
                // A missing value defaults to 0x3F, with bits 0 to 5 set, so the first six axes
                // count as activated.
                return this.element.GetAttributeValue("AxesActivated", 0x3F);
            }

            set
            {
                this.element.SetAttributeValue("AxesActivated", value);
            }
        }

        /// <summary>
        /// The IsActivated.
        /// </summary>
        /// <param name="axisIndex">The axisIndex<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool IsActivated(int axisIndex)
        {
         // Bit i of AxesActivated belongs to axis index i, least significant bit first. Example: 5
         // (binary 101) activates axes 0 and 2. An index outside 0 to 31 throws
         // ArgumentOutOfRangeException.
         return new System.Collections.BitArray(new int[]{this.AxesActivated})[axisIndex];
        }

        /// <summary>
        /// Gets or sets the TestCycleTime.
        /// </summary>
        public double TestCycleTime
        {
            // A missing TestCycleTime reads as 46.
            get { return this.element.GetAttributeValue("TestCycleTime", 46d); }
            set { this.element.SetAttributeValue("TestCycleTime", value);}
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
