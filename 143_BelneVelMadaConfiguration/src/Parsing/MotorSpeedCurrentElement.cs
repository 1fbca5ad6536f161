namespace BelneVel.MadaConfiguration.Parsing
{
    using System;


    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "SpeedCurrent".
    /// </summary>
    public class MotorSpeedCurrentElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorSpeedCurrentElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorSpeedCurrentElement(XElement element)
        {
            // A null element is rejected, so both properties can assume the element exists.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the current reference value.
        /// </summary>
        public double Current
        {
            get
            {
                // Current and Speed are two attributes of one SpeedCurrent element; changes write
                // straight into the shared document.
                return this.element.GetAttributeValue<double>("Current");
            }

            set
            {
                this.element.SetAttributeValue("Current", value);
            }
        }

        /// <summary>
        /// Gets or sets the speed of the drive.
        /// </summary>
        public double Speed
        {
            get
            {
                return this.element.GetAttributeValue<double>("Speed");
            }

            set
            {
                this.element.SetAttributeValue("Speed", value);
            }
        }
    }
}
