namespace BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures
{
    /// <summary>
    /// Represents a line to be created.
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line()
        {
            // A new line goes to the end of its section unless Where is set otherwise.
            Where = WhereType.End;
        }

        /// <summary>
        /// Gets or sets the conditions.
        /// </summary>
        /// <value>The conditions.</value>
        public string Conditions { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public string Parameters { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the where.
        /// </summary>
        /// <value>The where.</value>
        public WhereType Where { get; set; }
    }
}
