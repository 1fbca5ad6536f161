using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents a element of a Krl module.
    /// </summary>
    public abstract class KrlElement : KrlNode
    {
        private int? endColumn;

        public override IKrlModule Module { get; internal set; }

        /// <summary>
        /// Gets the start column of the element.
        /// </summary>
        /// <value>
        /// The start column.
        /// </value>
        /// <remarks>
        /// The value is one-based (i.e. the column in line 10 in "|PTP HOME|" is 1).
        /// </remarks>
        public override int Column { get; internal set; }

        /// <summary>
        /// Gets the end column of the element.
        /// </summary>
        /// <value>
        /// The end column.
        /// </value>
        /// <remarks>
        /// The value is one-based (i.e. the column in line 10 in "|PTP HOME|" is 10).
        /// </remarks>
        public override int EndColumn
        {
            // When no end column has been stored, it is derived from the KRL text; for example
            // Column 1 with text "PTP HOME" (8 chars) gives 9.
            get => this.endColumn ?? this.Column + this.ToKrl().Length;
            internal set => this.endColumn = value;
        }
        
        /// <summary>
        /// Gets the line the element is on.
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        public override int Line { get; internal set; }
        
        /// <summary>
        /// Gets the line the element was last seen on.
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        /// <remarks>
        /// This value is used internally.
        /// </remarks>
        public override int ParsedToLine { get; internal set; }

        /// <summary>
        /// Tells subclasses whether EndColumn was set explicitly or is being computed from the
        /// text.
        /// </summary>
        protected bool EndColumnSet => this.endColumn != null;

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return $"{this.ToKrl(new FormatterContext())} ({this.GetType()}:{this.Line}-{this.ParsedToLine})";
        }
    }
}
