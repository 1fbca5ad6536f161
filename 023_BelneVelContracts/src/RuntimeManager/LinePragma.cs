namespace BelneVel.Contracts.RuntimeManager
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents line number and file name of a line "inside" a KRL script
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class LinePragma
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinePragma"/> class.
        /// </summary>
        public LinePragma()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinePragma"/> class.
        /// </summary>
        /// <param name="file">The KRL module name.</param>
        /// <param name="line">The line number.</param>
        public LinePragma(string file, int line)
        {
            // File holds the KRL module name. Order puts File before Line on the wire.
            this.File = file;
            this.Line = line;
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [DataMember(Order = 1)]
        public string File { get; set; }

        /// <summary>
        /// Gets or sets the line number.
        /// </summary>
        [DataMember(Order = 2)]
        public int Line { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format(@"Line: ""{0}"", {1}", this.File, this.Line);
        }
    }
}
