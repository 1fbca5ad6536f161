using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Represents the ENDSWITCH keyword that closes a SWITCH block.
    /// </summary>
    internal class EndSwitch : KrlElement, IKrlEndSwitch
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
            var builder = new StringBuilder();
            // Indented to the current level before the keyword.
            builder.Append(context.GetIndentation() + "ENDSWITCH");
            AppendCommentIfExisting(builder);
            return builder.ToString();
        }

        public override object Clone()
        {
            var clone = new EndSwitch
                           {
                               Line = Line,
                               Column = Column,
                               ParsedToLine = ParsedToLine,
                               EndColumn = EndColumn,
                               Comment = Comment
                           };
            // CloneProperty copies the comment element into the clone.
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }
    }
}
