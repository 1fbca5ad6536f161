namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Collections.Generic;
    using System.Linq;

    using System.Xml;
    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "SpeedCurrentData-decelerate".
    /// </summary>
    public class MotorSpeedCurrentDataDecelerateElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The list of speed/current-elements
        /// </summary>
        private IList<MotorSpeedCurrentElement> speedcurrent;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorSpeedCurrentDataDecelerateElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorSpeedCurrentDataDecelerateElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the SpeedCurrent-Elements
        /// </summary>
        public IList<MotorSpeedCurrentElement> SpeedCurrent
        {
            get
            {
                if (this.speedcurrent == null)
                {
                    // The list is cached after the first read, so later changes to the XML
                    // children are not reflected.
                    this.speedcurrent = this.element.Elements("SpeedCurrent").Select(x => new MotorSpeedCurrentElement(x)).ToList();
                }

                return this.speedcurrent;
            }
        }
    }
}
