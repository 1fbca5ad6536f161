/*
 * A keyword element that can carry a trailing comment. ToKrl writes the interned keyword text
 * followed by ';' and the Comment string when it is non-empty, and Clone copies both the comment
 * string and a reparented copy of the comment element.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class KeywordWithComment : KrlElement, IKrlKeyword, ICommentedItem
    {
        private readonly string text;

        /// <summary>
        ///     Initializes a new instance of the <see cref="KeywordWithComment" /> class.
        /// </summary>
        /// <param name="text">The keyword.</param>
        public KeywordWithComment(string text)
        {
            // ReSharper disable once StringLiteralTypo
            this.text = string.Intern(text);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            var clone = new KeywordWithComment(text)
            {
                Comment = Comment,
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };

            // The comment element is cloned and its Parent pointed at the copy, so the two trees
            // do not share a node.
            if (CommentElement != null)
            {
                var comment = (Comment)CommentElement.Clone();
                comment.Parent = clone;
                clone.CommentElement = comment;
            }

            return clone;
        }

        #region Implementation of ICommentedItem

        /// <inheritdoc />
        public string Comment { get; set; }

        /// <inheritdoc />
        public IKrlComment CommentElement { get; set; }

        #endregion

        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // For example, text ELSE with Comment " note" yields "ELSE; note"; CommentElement is
            // not consulted here.
            return AppendCommentIfExisting(text);
        }
    }
}
