/*
 * Kinds of change to sidebar elements: added, removed or changed.
 */
namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    public enum ElementsChangeType
    {
        Added,

        Removed,

        Changed
    }
}
