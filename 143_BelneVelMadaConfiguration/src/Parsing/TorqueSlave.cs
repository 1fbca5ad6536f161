namespace BelneVel.MadaConfiguration.Parsing
{
    using System.Xml.Linq;

    using CoreUtil.ExtensionMethods;

    /// <summary>
    /// Defines a node for torque slave element.
    /// </summary>
    public class TorqueSlave
    {
        /// <summary>
        /// The XML element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="TorqueSlave"/> class.
        /// </summary>
        /// <param name="element">The XML element.</param>
        public TorqueSlave(XElement element)
        {
            // No null check is made, so a missing element fails on the first property access
            // instead.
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
        /// Gets the torque ratio.
        /// </summary>
        public double TorqueRatio => this.element.GetAttributeValue<double>(nameof(this.TorqueRatio));

        /// <summary>
        /// Gets the speed lag.
        /// </summary>
        public double SpeedLag => this.element.GetAttributeValue<double>(nameof(this.SpeedLag));
    }
}
