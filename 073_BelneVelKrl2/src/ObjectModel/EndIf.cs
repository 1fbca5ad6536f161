using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents the ENDIF keyword.
    /// </summary>
    /// <example>
    ///     The statement "ENDIF" (or "EndIf", case is insignificant) is represented
    ///     by an instance of this class.
    /// </example>
    internal class EndIf : KrlElement, IKrlEndIf
    {
        /// <summary>
        ///     Returns or sets a comment at the end of the line.
        /// </summary>
        /// <value>
        ///     The comment at the end of the line.
        /// </value>
        public string Comment { get; set; }

        /// <summary>
        ///     Returns a comment at the end of the line.
        /// </summary>
        /// <value>
        ///     The comment at the end of the line.
        /// </value>
        public IKrlComment CommentElement { get; set; }

        /// <summary>
        /// Writes the keyword with no indentation, followed by the end-of-line comment if one is set.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            return AppendCommentIfExisting("ENDIF");
        }

        public IKrlIf If
        {
            // Exposes the internal If statement through the public interface type.
            get { return IfStatement; }
        }

        internal If IfStatement { get; set; }

        public override object Clone()
        {
            var clone = new EndIf
                           {
                               Line = Line,
                               Column = Column,
                               ParsedToLine = ParsedToLine,
                               EndColumn = EndColumn,
                               Comment = Comment
                           };
            // The lambda ignores its argument and reads this instance's CommentElement directly.
            clone.CommentElement = CloneProperty(clone, x => CommentElement);
            return clone;
        }
    }
}
