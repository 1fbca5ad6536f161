/*
 * Merge directions, RightToLeft being the default zero value.
 */
namespace BelneVel.Editors.Controls
{
    public enum MergeDirection
    {
        RightToLeft,
        LeftToRight
    }
}
