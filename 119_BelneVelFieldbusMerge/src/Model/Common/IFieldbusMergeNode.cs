namespace BelneVel.FieldbusMerge.Model.Common
{
    using System.Collections.Generic;
    using System.Drawing;

    using FieldbusMerge.Interfaces;

    using Merge;

    /// <summary>
    ///     Provides a fieldbus merge node information.
    /// </summary>
    public interface IFieldbusMergeNode
    {
        /// <summary>
        ///     Gets a value indicating whether Master dtm - parameter are different.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [are differences in parameter] is different; otherwise, <c>false</c>.
        /// </value>
        bool AreConfigurationsDifferent { get; }

        /// <summary>
        ///     Gets a value indicating whether [are differences in parameter] is different locally.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [are differences in parameter local] is different; otherwise, <c>false</c>.
        /// </value>
        bool AreConfigurationsDifferentLocal { get; }

        /// <summary>
        ///     Gets the children.
        /// </summary>
        /// <value>
        ///     The children.
        /// </value>
        IList<IFieldbusMergeNode> Children { get; }

        /// <summary>
        ///     Gets the icon.
        /// </summary>
        Icon Icon { get; }

        /// <summary>
        ///     Gets the identification value.
        /// </summary>
        DtmCatalogIdentification Identification { get; }

        /// <summary>
        ///     Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     Gets the parent.
        /// </summary>
        IFieldbusMergeNode Parent { get; }

        /// <summary>
        ///     Gets the signal merger.
        /// </summary>
        IFieldBusSignalMerger SignalMerger { get; }

        /// <summary>
        /// The node taken from the source project; the merge copies from it.
        /// </summary>
        IDtmTreeNodeProxy Source { get; }

        /// <summary>
        /// The node in the target project that receives the merge; read together with Source to
        /// decide the merge action.
        /// </summary>
        IDtmTreeNodeProxy Target { get; }

        /// <summary>
        ///     Gets the merge action type.
        /// </summary>
        /// <returns>type of action</returns>
        MergeAction GetMergeAction();

        /// <summary>
        ///     Gets the merge action task.
        /// </summary>
        IEnumerable<IDtmMergeActionTask> GetMergeActionTask();

        /// <summary>
        ///     Initializes the children list depending on the selected selected/all.
        /// </summary>
        void InitializeChildrenList();

        /// <summary>
        /// Returns the node to its state before any merge choice, so the merge action and tasks can
        /// be worked out again.
        /// </summary>
        void ResetState();
    }
}
