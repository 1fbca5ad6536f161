using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// An item that can carry a comment.
    /// </summary>
    public interface ICommentedItem
    {
        /// <summary>
        /// Comment text, with CommentElement as its node.
        /// </summary>
        string Comment { get; set; }

        IKrlComment CommentElement { get; set; }
    }
}
