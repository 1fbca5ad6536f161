using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Defines a node for tension slave element.
    /// </summary>
    public class TensionSlave
    {
        /// <summary>
        /// The XML element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="TensionSlave"/> class.
        /// </summary>
        /// <param name="element">The Xml Element.</param>
        public TensionSlave(XElement element)
        {
            // The element is not checked for null here, so each property read throws if it is
            // missing.
            this.element = element;
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public int ID => this.element.GetAttributeValue<int>(nameof(this.ID));

        /// <summary>
        /// Gets a value indicating whether [reversion].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [reversion]; otherwise, <c>false</c>.
        /// </value>
        public bool Reversion => this.element.GetAttributeValue<bool>(nameof(this.Reversion));

        /// <summary>
        /// Gets the speed lag.
        /// </summary>
        public double SpeedLag => this.element.GetAttributeValue<double>(nameof(this.SpeedLag));
    }
}
