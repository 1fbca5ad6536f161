namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "UzkMax" &amp; "UzkRef".
    /// </summary>
    public class MotorIntermediateCircuitVoltageElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorIntermediateCircuitVoltageElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorIntermediateCircuitVoltageElement(XElement element)
        {
            // A null element is rejected, so both properties can assume the element exists.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the maximal intermediate circuit voltage.
        /// </summary>
        public double UzkMax
        {
            get
            {
                // Both voltages are attributes of the single element passed in, not child
                // elements.
                return this.element.GetAttributeValue<double>("UzkMax");
            }

            set
            {
                this.element.SetAttributeValue("UzkMax", value);
            }
        }

        /// <summary>
        /// Gets or sets the reference intermediate circuit voltage.
        /// </summary>
        public double UzkRef
        {
            get
            {
                return this.element.GetAttributeValue<double>("UzkRef");
            }

            set
            {
                this.element.SetAttributeValue("UzkRef", value);
            }
        }
    }
}
