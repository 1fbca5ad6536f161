namespace BelneVel.MadaConfiguration.Database
{
    using JetBrains.Annotations;

    /// <summary>
    /// The supply servo parameter.
    /// </summary>
    public class SupplyServoParameter
    {
        #region Instantiation and Disposal

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplyServoParameter"/> class.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="subIndex">
        /// The sub index.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="relative">
        /// Whether the value is relative.
        /// </param>
        public SupplyServoParameter(string index, int subIndex, string value, string type, bool relative)
        {
            // Index and Value are kept as text and not parsed, so any format coming from the
            // database passes through unchanged.
            Index = index;
            SubIndex = subIndex;
            Value = value;
            Type = type;
            // Relative is only stored here; nothing in this class applies it to Value.
            Relative = relative;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets whether this parameter depends on a supply voltage
        /// </summary>
        [PublicAPI]
        public int? DependsOnSupplyVoltage { get; set; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        [PublicAPI]
        public string Index { get; private set; }

        /// <summary>
        /// Gets whether the value of the parameter is relative.
        /// </summary>
        [PublicAPI]
        public bool Relative { get; private set; }

        /// <summary>
        /// Gets the sub index.
        /// </summary>
        [PublicAPI]
        public int SubIndex { get; private set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        [PublicAPI]
        public string Type { get; private set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        [PublicAPI]
        public string Value { get; private set; }

        #endregion

        #region Public methods

        /// <inheritdoc/>
        public override string ToString()
        {
            // Relative prints as True or False, and a null Value or Type prints as empty text.
            return string.Format("Index: {0}, SubIndex: {1}, Value: {2}, Type: {3}, Relative: {4}", this.Index, this.SubIndex, this.Value, this.Type, this.Relative);
        }

        #endregion
    }
}
