using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Represents the Braketest node for the KRCAxes.xml.
    /// </summary>
    public class KrcAxesBrakeTestElement
    {
        /// <summary>
        /// Wraps the node in place. Setters edit the caller's XML directly.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesBrakeTestElement" />.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <exception cref="System.ArgumentNullException">element</exception>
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
            // The element name here is "Braketest", not the "BrakeTest" used in
            // AxisFileBrakeTestElement. It must match KRCAxes.xml exactly.
            this.element = new XElement("Braketest");
        }

        /// <summary>
        /// Gets or sets the activated attribute.
        /// </summary>
        public bool Activated
        {
            get { return this.element.GetAttributeValue<bool>("Activated", false); }
            set { this.element.SetAttributeValue("Activated", value); }
        }

        /// <summary>
        /// Gets or sets the axes activated attribute.
        /// </summary>
        public int AxesActivated
        {
            // If the attribute is missing, reads return 63 but nothing is written to the XML.
            get { return this.element.GetAttributeValue<int>("AxesActivated", 63); }
            set { this.element.SetAttributeValue("AxesActivated", value); }
        }

        /// <summary>
        /// Gets or sets the test cycle time attribute.
        /// </summary>
        public double TestCycleTime
        {
            // If the attribute is missing, reads return 46 but nothing is written to the XML.
            get { return this.element.GetAttributeValue<double>("TestCycleTime", 46); }
            set { this.element.SetAttributeValue("TestCycleTime", value); }
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// </summary>
        /// <returns>The Braketest node for this instance.</returns>
        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
