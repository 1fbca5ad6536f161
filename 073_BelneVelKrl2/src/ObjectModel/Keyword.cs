using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// A bare keyword element whose program text is exactly the text given to the constructor.
    /// </summary>
    internal class Keyword : KrlElement, IKrlKeyword
    {
        private readonly string text;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Keyword" /> class.
        /// </summary>
        /// <param name="text">The keyword.</param>
        public Keyword(string text)
        {
            // ReSharper disable once StringLiteralTypo
            this.text = string.Intern(text);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // The keyword text is immutable, so the clone reuses it and copies only the position
            // values.
            return new Keyword(text)
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn
            };
        }

        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            return text;
        }
    }
}
