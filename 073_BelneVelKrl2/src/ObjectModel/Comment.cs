using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A paritical implementation of the <see cref="IKrlComment" /> interface.
    /// </summary>
    /// <seealso cref="KrlElement" />
    /// <seealso cref="IKrlComment" />
    internal sealed class Comment : KrlElement, IKrlComment
    {
        public Comment(string text)
        {
            // The text is stored without the leading ';', and ToKrl adds it back.
            Text = text;
        }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            // The text is a string, so the clone and the original can change their Text
            // separately.
            return new Comment(Text)
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
        }

        /// <summary>
        /// Through the interface, Text is read-only, while the setter stays internal.
        /// </summary>
        string IKrlComment.Text => Text;

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // Writes ';' followed by the stored text, with no indentation.
            return ";" + Text;
        }

        /// <summary>
        ///     Gets or sets the text.
        /// </summary>
        /// <value>
        ///     The text.
        /// </value>
        internal string Text { get; set; }   
    }
}
