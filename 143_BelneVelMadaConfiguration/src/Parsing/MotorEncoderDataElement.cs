namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "EncoderData".
    /// </summary>
    public class MotorEncoderDataElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorEncoderDataElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorEncoderDataElement(XElement element)
        {
            // A null element is rejected, so every property can assume the element exists.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this element is available.
        /// </summary>
        public bool Available
        {
            get
            {
                return this.element.GetAttributeValue<bool>("Available");
            }

            set
            {
                this.element.SetAttributeValue("Available", value);
            }
        }

        /// <summary>
        /// Gets or sets the offset
        /// </summary>
        public double Offset
        {
            get
            {
               return this.element.GetAttributeValue<double>("Offset");
            }

            set
            {
                this.element.SetAttributeValue("Offset", value);
            }
        }

        /// <summary>
        /// Gets or sets the Ratio-String which is set in the XML file
        /// </summary>
        public string RatioMotorEncoder
        {
            get
            {
                // The stored form is expected to look like "[a/b]"; the two properties below split
                // it into its parts.
                return this.element.GetAttributeValue("RatioMotorEncoder");
            }

            set
            {
                this.element.SetAttributeValue("RatioMotorEncoder", value);
            }
        }

        /// <summary>
        /// Gets or sets the numerator of the Ratio-String.
        /// </summary>
        public int RatioMotorEncoderNumerator
        {
            get
            {
                // Brackets are removed and the text is split on '/' or '\\'. For example, "[3/1]"
                // gives 3. A missing attribute or a non-integer part throws.
                return int.Parse(this.RatioMotorEncoder.Replace("[", string.Empty).Replace("]", string.Empty).Split('/', '\\')[0]);
            }

            set
            {
                // The denominator is read back first, so the stored value must already parse.
                // Setting 5 on "[3/1]" gives "[5/1]".
                this.RatioMotorEncoder = "[" + value + "/" + this.RatioMotorEncoderDenominator + "]";
            }
        }

        /// <summary>
        /// Gets or sets the denominator of the Ratio-String
        /// </summary>
        public int RatioMotorEncoderDenominator
        {
            get
            {
                // Index 1 throws IndexOutOfRangeException when the string has no separator.
                return int.Parse(this.RatioMotorEncoder.Replace("[", string.Empty).Replace("]", string.Empty).Split('/', '\\')[1]);
            }

            set
            {
                // Whatever the original separator, writing always stores '/'.
                this.RatioMotorEncoder = "[" + this.RatioMotorEncoderNumerator + "/" + value + "]";
            }
        }
    }
}
