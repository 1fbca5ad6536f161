/*
 * Gives an item a comment string that can be read and written.
 */
namespace BelneVel.Krl
{
    public interface ICommentedItem
    {
        string Comment { get; set; }
    }
}
