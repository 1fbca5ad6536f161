using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Represents the ENDSPLINE keyword that closes a spline block.
    /// </summary>
    internal class EndSpline : KrlElement, IKrlEndSpline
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
        /// Written without indentation, followed by any end-of-line comment.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            return AppendCommentIfExisting("ENDSPLINE");
        }

        public override object Clone()
        {
            var clone = new EndSpline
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
