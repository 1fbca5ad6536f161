namespace BelneVel.FieldbusMerge.Model.Common.MergeTasks
{
    using BelneVel.FieldbusMerge.Interfaces;


    /// <summary>
    ///     Merge task for adding a device.
    /// </summary>
    public interface IDeviceAddTask : IDtmMergeActionTask
    {
        /// <summary>
        ///     Gets the type of the child.
        /// </summary>
        /// <value>
        ///     The type of the child.
        /// </value>
        ChildrenTagCollectionSelection ChildSelection { get; }

        /// <summary>
        ///     Gets a value indicating whether this instance is based on master/slave relation or not.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is master/slave dtm; otherwise, <c>false</c>.
        /// </value>
        bool IsBase { get; }
    }
}
