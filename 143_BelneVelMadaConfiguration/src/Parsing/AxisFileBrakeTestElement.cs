using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Represents the BrakeTest node for a single axis.
    /// </summary>
    public class AxisFileBrakeTestElement
    {
        /// <summary>
        /// Every property reads and writes this element directly, so changes show up in the XML
        /// without a separate write-back step.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisFileBrakeTestElement"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public AxisFileBrakeTestElement(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisFileBrakeTestElement"/> class.
        /// </summary>
        public AxisFileBrakeTestElement()
        {
            this.element = new XElement("BrakeTest");
        }

        /// <summary>
        /// Gets or sets the AxisVel attribute.
        /// </summary>
        public double AxisVel
        {
            get
            {
                // A missing AxisVel attribute reads as 0.
                return this.element.GetAttributeValue<double>("AxisVel", 0);
            }

            set
            {
                this.element.SetAttributeValue("AxisVel", value);
            }
        }

        /// <summary>
        /// Gets or sets the SafetyFactor attribute. 
        /// </summary>
        public string SafetyFactor
        {
            get
            {
                // A missing SafetyFactor attribute reads as null. The value is kept as a string,
                // so it is not parsed here.
                return this.element.GetAttributeValue("SafetyFactor", null);
            }

            set
            {
                this.element.SetAttributeValue("SafetyFactor", value);
            }
        }

        /// <summary>
        /// Gets the underlying XML element.
        /// </summary>
        /// <returns>The XML element.</returns>
        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
