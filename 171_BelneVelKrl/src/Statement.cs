/*
 * Abstract base for statements; it adds a Comment property that subclasses may override.
 */
namespace BelneVel.Krl
{
    public abstract class Statement : KrlElement, ICommentedItem
    {
        public virtual string Comment { get; set; }
    }
}
