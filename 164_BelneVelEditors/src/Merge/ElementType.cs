/*
 * Change kinds of a merge element; Unchanged aliases None, the zero value.
 */
namespace BelneVel.Editors.Merge
{
    public enum ElementType
    {
        None,
        Changed,
        Added,
        Deleted,
        Unchanged = None
    }
}
