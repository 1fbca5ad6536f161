using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents the ENDLOOP keyword.
    /// </summary>
    /// <example>
    ///     The statement "ENDLOOP" (or "EndLoop", case is insignificant) is represented
    ///     by an instance of this class.
    /// </example>
    internal class EndLoop : KrlElement, IKrlEndLoop
    {
        /// <summary>
        /// Written without indentation, followed by any end-of-line comment.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var buffer = new StringBuilder();
            buffer.Append("ENDLOOP");
            AppendCommentIfExisting(buffer);
            return buffer.ToString();
        }

        public override object Clone()
        {
            // The Loop link is not copied and stays unset on the clone.
            var clone = new EndLoop
                           {
                               Line = Line,
                               Column = Column,
                               ParsedToLine = ParsedToLine,
                               Comment = Comment
                           };
            if (CommentElement != null)
            {
                var c = (Comment)CommentElement.Clone();
                c.Parent = clone;
                clone.CommentElement = c;
            }
            return clone;
        }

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
        ///     The corresponding IKrlLoop instance.
        /// </summary>
        public IKrlLoop Loop
        {
            get; internal set;
        }
    }
}
