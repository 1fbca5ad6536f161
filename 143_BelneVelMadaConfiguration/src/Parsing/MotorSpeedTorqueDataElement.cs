using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// This class represents the SpeedTorqueData element within a motor file.
    /// </summary>
    public class MotorSpeedTorqueDataElement
    {
        /// <summary>
        /// This field stores the element this instance represents.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// This field stores the <see cref="HoldingTorque"/> property.
        /// </summary>
        private MotorHoldingTorqueElement holdingtorque;

        /// <summary>
        /// This field stores the <see cref="OperatingPoint"/> property.
        /// </summary>
        private MotorOperatingPointElement operatingpoint;

        /// <summary>
        /// This field stores the <see cref="SpeedTorque"/> property.
        /// </summary>
        private IList<MotorSpeedTorqueElement> speedtorque;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorSpeedTorqueDataElement"/> class.
        /// </summary>
        /// <param name="element">
        /// The element this instance represents.
        /// </param>
        public MotorSpeedTorqueDataElement(XElement element)
        {
            // The wrapped element is required; a null here would only surface later as a failure
            // inside the lazy getters.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the holding torque.
        /// </summary>
        /// <value>
        /// The holding torque.
        /// </value>
        public MotorHoldingTorqueElement HoldingTorque
        {
            get
            {
                // Built on first access and cached; later changes to the underlying element's
                // children are not picked up.
                if (holdingtorque == null)
                {
                    // Element returns null when HoldingTorque is missing, and that null is passed
                    // on to the wrapper constructor.
                    XElement holdingtorqueNode = element.Element("HoldingTorque");
                    holdingtorque = new MotorHoldingTorqueElement(holdingtorqueNode);
                }

                return holdingtorque;
            }
        }

        /// <summary>
        /// Gets the operating point.
        /// </summary>
        /// <value>
        /// The operating point.
        /// </value>
        public MotorOperatingPointElement OperatingPoint
        {
            get
            {
                if (operatingpoint == null)
                {
                    // Element returns null when OperatingPoint is missing, and that null is passed
                    // on to the wrapper constructor.
                    XElement operatingpointNode = element.Element("OperatingPoint");
                    operatingpoint = new MotorOperatingPointElement(operatingpointNode);
                }

                return operatingpoint;
            }
        }

        /// <summary>
        /// Gets the speed torque.
        /// </summary>
        /// <value>
        /// The speed torque.
        /// </value>
        public IList<MotorSpeedTorqueElement> SpeedTorque
        {
            get
            {
                if (speedtorque == null)
                {
                    // ToList fixes the set of wrappers at first access. Adding or removing
                    // SpeedTorque elements afterwards does not change this list, and changing the
                    // list does not change the XML.
                    speedtorque = element.Elements("SpeedTorque").Select(x => new MotorSpeedTorqueElement(x)).ToList();
                }

                return speedtorque;
            }
        }
    }
}
