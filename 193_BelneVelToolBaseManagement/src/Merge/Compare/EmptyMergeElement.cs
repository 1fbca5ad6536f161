/*
 * Element with an empty name, Frame.Zero and a null type, which IsNull treats as absent.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using BelneVel.Atoms.Kinematic;

    internal class EmptyMergeElement : ToolBaseMergeElement
    {
        public EmptyMergeElement(int index)
            : base(index, string.Empty, Frame.Zero, null)
        {
        }
    }
}
