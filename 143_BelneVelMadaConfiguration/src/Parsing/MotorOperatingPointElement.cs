namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "OperatingPoint".
    /// </summary>
    public class MotorOperatingPointElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorOperatingPointElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorOperatingPointElement(XElement element)
        {
            // A null element is rejected, so both properties can assume the element exists.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the actual Speed.
        /// </summary>
        public double Speed
        {
            get
            {
                // Speed and Torque are attributes on the same OperatingPoint element.
                return this.element.GetAttributeValue<double>("Speed");
            }

            set
            {
                this.element.SetAttributeValue("Speed", value);
            }
        }

        /// <summary>
        /// Gets or sets the actual Torque.
        /// </summary>
        public double Torque
        {
            get
            {
                return this.element.GetAttributeValue<double>("Torque");
            }

            set
            {
                this.element.SetAttributeValue("Torque", value);
            }
        }
    }
}
