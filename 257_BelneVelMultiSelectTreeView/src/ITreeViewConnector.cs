namespace BelneVel.MultiSelectTreeView
{
    using BelneVel.MultiSelectTreeView.Controls;

    /// <summary>
    /// An input handler that needs the tree it works for: told of it while it is on the tree's
    /// handler stack.
    /// </summary>
    public interface ITreeViewConnector
    {
        /// <summary>
        /// The handler was put on the handler stack of <paramref name="treeView"/>.
        /// </summary>
        void OnPushed(MultiSelectTreeView treeView);

        /// <summary>
        /// The handler was taken off the handler stack.
        /// </summary>
        void OnPopped();
    }
}
