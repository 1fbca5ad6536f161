/*
 * Header base that adds comment text and a comment node to header statements.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using Contracts;

    internal abstract class FileHeaderStatementCommented  : FileHeaderStatement, ICommentedItem
    {
        public string Comment { get; set; }

        public IKrlComment CommentElement { get; set; }
    }
}
