namespace BelneVel.Contracts.RuntimeManager
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an item in the call stack.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class CallStackItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CallStackItem"/> class.
        /// </summary>
        public CallStackItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CallStackItem"/> class.
        /// </summary>
        /// <param name="visible">Has the line to be visualized</param>
        /// <param name="interrupt">Indicates if the lines program is running is interrupt state.</param>
        /// <param name="linePragma">Current call line</param>
        public CallStackItem(bool visible, bool interrupt, LinePragma linePragma)
        {
            // The constructor takes (visible, interrupt, line), but Order sets the wire order to
            // Line, Interrupt, Visible.
            this.Visible = visible;
            this.Interrupt = interrupt;
            this.Line = linePragma;
        }

        /// <summary>
        /// Gets or sets the interrupt indication.
        /// </summary>
        [DataMember(Order = 2)]
        public bool Interrupt { get; set; }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        [DataMember(Order = 1)]
        public LinePragma Line { get; set; }

        /// <summary>
        /// Gets or sets the visible indication.
        /// </summary>
        [DataMember(Order = 3)]
        public bool Visible { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // A null Line prints as empty text. A set Line prints through LinePragma.ToString,
            // giving e.g. Line: Line: "Prog.src", 12; Intrerrupt=False; Visible=True.
            return string.Format(@"Line: {0}; Intrerrupt={1}; Visible={2}", this.Line, this.Interrupt, this.Visible);
        }
    }
}
