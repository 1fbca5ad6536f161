namespace BelneVel.MadaConfiguration.Parsing.SimuAxis
{
    using System;
    using System.Xml.Linq;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// The <see cref="Machine"/> class.
    /// </summary>
    public class Machine
    {
        /// <summary>
        /// Every accessor reads and writes this element directly, so changes show up in the XML
        /// that ToXElement returns.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="Machine"/> class.
        /// </summary>
        /// <param name="element">
        /// The <see cref="XElement"/> containing the machine configuration
        /// </param>
        public Machine(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the name of the <see cref="Machine"/>.
        /// </summary>
        /// <remarks>
        /// if not set then null will be returned no other checks.
        /// </remarks>
        /// <value>
        /// The name of the <see cref="Machine"/>.
        /// </value>
        public string Name
        {
            // Null is passed as the default, so a missing Name attribute gives null and not an
            // empty string.
            get => this.element.GetAttributeValue("Name", null);
            set => this.element.SetAttributeValue("Name", value);
        }

        /// <summary>
        /// Returns the <see cref="XElement"/> representing the machine configuration
        /// </summary>
        /// <returns>
        /// An <see cref="XElement"/> representing the machine configuration
        /// </returns>
        public XElement ToXElement()
        {
            // Returns the same element it wraps, not a copy, so later edits through Name stay
            // visible to the caller.
            return this.element;
        }
    }
}
