namespace BelneVel.FieldbusMerge.Interfaces
{
    using Merge;

    using Model.Common;

    /// <summary>
    ///     A merge action task.
    /// </summary>
    public interface IDtmMergeActionTask
    {
        /// <summary>
        /// Describes one merge step between a source and a target node; the signal merger moves
        /// signals along with the node.
        /// </summary>
        MergeAction MergeAction { get; }
        MergeActionResult MergeActionResult { get; }
        IFieldBusSignalMerger SignalMerger { get; }
        IDtmTreeNodeProxy Source { get; }
        /// <summary>
        /// True when the step works on a virtual node rather than one backed by a real device.
        /// </summary>
        bool OnVirtualNode { get; }
        IDtmTreeNodeProxy Target { get; }

        /// <summary>
        ///     State of merge action if action can be executed.
        /// </summary>
        /// <returns>true if the merge action task can be executed else false</returns>
        bool CanExecuteMerge();

        /// <summary>
        ///     Execute the merge action task
        /// </summary>
        System.Action ExecuteMerge();
    }
}
