using System;
using System.Collections.Generic;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{ 
    /// <summary>
    /// Represents the EncoderData node, which has the encoder settings.
    /// </summary>
    public class EncoderData
    {
        /// <summary>
        /// Wraps the given node in place. Setters change the caller's XML directly.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="EncoderData" />.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <exception cref="System.ArgumentNullException">element</exception>
        public EncoderData(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the value of the Available attribute on the EncoderData.
        /// </summary>
        public bool Available
        {
            // No default is passed here, so a missing attribute falls back to whatever default the
            // extension method uses.
            get { return this.element.GetAttributeValue<bool>("Available"); }
            set { this.element.SetAttributeValue("Available", value); }
        }

        /// <summary>
        /// Gets or sets the value of the IsLinear attribute on the EncoderData node.
        /// </summary>
        public bool? IsLinear
        {
            get
            {
                // The attribute's presence is checked first so that "not set" can be told apart
                // from false.
                var encoderIsLinearNode = this.element.Attribute("IsLinear");
                return encoderIsLinearNode == null ? null : this.element.GetAttributeValue<bool>("IsLinear");
            }

            set
            {
                // Setting null removes the attribute, so a later read returns null.
                this.element.SetAttributeValue("IsLinear", value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the Offset attribute on the EncoderData node.
        /// </summary>
        public double Offset
        {
            get { return this.element.GetAttributeValue<double>("Offset"); }
            set { this.element.SetAttributeValue("Offset", value); }
        }

        /// <summary>
        /// Gets or sets the value of the RatioMotorEncoder attribute (part of the encoder's Mechanic node).
        /// </summary>
        public string RatioMotorEncoder
        {
            // Kept as a string, so the ratio is stored exactly as written in the file.
            get { return this.element.GetAttributeValue("RatioMotorEncoder"); }
            set { this.element.SetAttributeValue("RatioMotorEncoder", value); }
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// </summary>
        /// <returns>The EncoderData node for this instance.</returns>
        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
