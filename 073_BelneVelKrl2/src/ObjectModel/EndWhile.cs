using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents the ENDWHILE keyword.
    /// </summary>
    internal class EndWhile : KrlElement, IKrlEndWhile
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

        public override string ToKrl(IFormatterContext context)
        {
            // No line break is put after the keyword, so any comment is appended on the
            // same line.
            var buffer = new StringBuilder(context.GetIndentation());
            buffer.Append("ENDWHILE");
            AppendCommentIfExisting(buffer);

            return buffer.ToString();
        }

        public IKrlWhile While
        {
            get; internal set;
        }

        public override object Clone()
        {
            // The While link is not copied and stays unset on the clone.
            var clone = new EndWhile
                           {
                               Line = Line,
                               Column = Column,
                               ParsedToLine = ParsedToLine,
                               EndColumn = EndColumn,
                               Comment = Comment
                           };
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }
    }
}
