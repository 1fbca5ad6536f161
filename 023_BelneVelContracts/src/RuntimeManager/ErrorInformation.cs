namespace BelneVel.Contracts.RuntimeManager
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an error
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class ErrorInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorInformation" /> class.
        /// </summary>
        public ErrorInformation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorInformation"/> class.
        /// </summary>
        /// <param name="krlModule">The krl module.</param>
        /// <param name="errorNumber">The error number.</param>
        /// <param name="description">The description.</param>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        /// <param name="parameter">The parameter.</param>
        public ErrorInformation(string krlModule, int errorNumber, string description, int line, int column, string parameter)
        {
            // Values are stored without validation. With no Order and no IsRequired, members go on
            // the wire alphabetically (Column, Description, ErrorNumber, KrlModule, Line,
            // Parameter). Any missing member deserializes as null or 0.
            this.KrlModule = krlModule;
            this.ErrorNumber = errorNumber;
            this.Description = description;
            this.Line = line;
            this.Column = column;
            this.Parameter = parameter;
        }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        [DataMember]
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the error number.
        /// </summary>
        [DataMember]
        public int ErrorNumber { get; set; }

        /// <summary>
        /// Gets or sets the krl module.
        /// </summary>
        [DataMember]
        public string KrlModule { get; set; }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        [DataMember]
        public int Line { get; set; }

        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        [DataMember]
        public string Parameter { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Placeholder indices 0–5 must match the argument order. Null strings print as empty,
            // so a default instance starts "KrlModule: , ErrorNumber: 0". Numbers use the current
            // culture.
            return string.Format(@"KrlModule: {0}, ErrorNumber: {1}, Description: {2}, Line: {3}, Column: {4}, Parameter: {5}", this.KrlModule, this.ErrorNumber, this.Description, this.Line, this.Column, this.Parameter);
        }
    }
}
