namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "SpeedMoment" which is a child of Element "HoldingTorqueData".
    /// </summary>
    public class MotorHoldingTorqueElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorHoldingTorqueElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorHoldingTorqueElement(XElement element)
        {
            // A null element is rejected, so both properties can assume the element exists.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        public double Speed
        {
            get
            {
                // Speed and Torque are stored as two attributes on the same SpeedMoment element.
                return this.element.GetAttributeValue<double>("Speed");
            }

            set
            {
                this.element.SetAttributeValue("Speed", value);
            }
        }

        /// <summary>
        /// Gets or sets the torque.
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
