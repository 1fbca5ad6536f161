using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// This class represents the SpeedTorque element within a motor file.
    /// </summary>
    public class MotorSpeedTorqueElement
    {
        /// <summary>
        /// This field stores the element this instance represents.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorSpeedTorqueElement"/> class.
        /// </summary>
        /// <param name="element">
        /// The element this instance represents.
        /// </param>
        public MotorSpeedTorqueElement(XElement element)
        {
            // Speed and Torque read and write this element directly, so it must not be null.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the speed.
        /// Note: The unit is rpm.
        /// </summary>
        /// <value>
        /// The speed.
        /// </value>
        public double Speed
        {
            get
            {
                // Reads the attribute on every call; nothing is cached, so edits to the XML show
                // up at once.
                return element.GetAttributeValue<double>("Speed");
            }

            set
            {
                // SetAttributeValue creates the attribute if it is missing, so assigning a value
                // never needs a separate add.
                element.SetAttributeValue("Speed", value);
            }
        }

        /// <summary>
        /// Gets or sets the torque.
        /// Note: The unit is Nm.
        /// </summary>
        /// <value>
        /// The torque.
        /// </value>
        public double Torque
        {
            get
            {
                return element.GetAttributeValue<double>("Torque");
            }

            set
            {
                element.SetAttributeValue("Torque", value);
            }
        }
    }
}
