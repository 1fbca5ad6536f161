namespace BelneVel.MadaConfiguration.Parsing.SimuSensor
{
    using System;
    using System.Globalization;
    using System.Xml.Linq;

    /// <summary>
    /// Defines a sensor velocity element.
    /// </summary>
    public class SensorVelocity
    {
        /// <summary>
        /// The XML element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorVelocity"/> class.
        /// </summary>
        /// <param name="element">The Xml element.</param>
        /// <exception cref="System.ArgumentNullException">element</exception>
        public SensorVelocity(XElement element)
        {
            // The null check happens at construction, so a missing element fails early instead of
            // at the first read.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the sensor velocity value.
        /// </summary>
        public double Value
        {
            // The text is parsed with invariant culture, so "1.5" gives 1.5 under any locale, and
            // text that is not numeric throws FormatException.
            get { return Convert.ToDouble(this.element.Value, CultureInfo.InvariantCulture); }
        }
    }
}
