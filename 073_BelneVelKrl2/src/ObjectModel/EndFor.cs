using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents the ENDFOR keyword.
    /// </summary>
    /// <example>
    ///     The statement "ENDFOR" (or "EndFor", case is insignificant) is represented
    ///     by an instance of this class.
    /// </example>
    internal class EndFor : KrlElement, IKrlEndFor
    {
        /// <summary>
        /// Written indented at the current level, unlike ENDIF and ENDLOOP.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            return AppendCommentIfExisting(context.GetIndentation() + "ENDFOR");
        }

        public override object Clone()
        {
            // The For link is not copied and stays unset on the clone.
            var clone = new EndFor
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
        ///     The corresponding IKrlFor instance.
        /// </summary>
        public IKrlFor For
        {
            get; internal set;
        }
    }
}
