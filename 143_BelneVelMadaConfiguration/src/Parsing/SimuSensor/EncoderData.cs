namespace BelneVel.MadaConfiguration.Parsing.SimuSensor
{
    using System;
    using System.Xml.Linq;

    using CoreUtil.ExtensionMethods;

    /// <summary>
    /// Defines an EncoderData element.
    /// </summary>
    public class EncoderData
    {
        /// <summary>
        /// The XML element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="EncoderData"/> class.
        /// </summary>
        /// <param name="element">The Xml element.</param>
        /// <exception cref="System.ArgumentNullException">element</exception>
        public EncoderData(XElement element)
        {
            // Callers pass the result of Element("EncoderData"), so a file without it fails here.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EncoderData"/> is available.
        /// </summary>
        public bool Available
        {
            get { return this.element.GetAttributeValue<bool>(nameof(this.Available)); }
            // SetAttributeValue writes the boolean through LINQ to XML, which stores it as "true"
            // or "false".
            set { this.element.SetAttributeValue(nameof(this.Available), value); }
        }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        public double Offset
        {
            get { return this.element.GetAttributeValue<double>(nameof(this.Offset)); }
            // A double is written as XML text, so the reading side needs to parse the same format.
            set { this.element.SetAttributeValue(nameof(this.Offset), value); }
        }

        /// <summary>
        /// Gets or sets the ratio motor encoder.
        /// </summary>
        public string RatioMotorEncoder
        {
            get { return this.element.GetAttributeValue(nameof(this.RatioMotorEncoder)); }
            set { this.element.SetAttributeValue(nameof(this.RatioMotorEncoder), value); }
        }
    }
}
