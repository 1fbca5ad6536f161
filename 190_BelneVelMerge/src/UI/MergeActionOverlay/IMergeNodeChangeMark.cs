/*
 * One node's mark: its vertical position, action, source selection and scroll-into-view call.
 */
namespace BelneVel.Merge.UI.MergeActionOverlay
{
    internal interface IMergeNodeChangeMark
    {
        double Y { get; }

        bool? SourceSelected { get; }

        void BringIntoView();

        MergeAction MergeAction { get; }
    }
}
