/*
 * Describes the view model state for merging user areas: diff data, target controller, container,
 * merge action, change type, status and source selection.
 */
namespace BelneVel.Diff.ContextMerge.UserAreas.Interfaces
{
    using Atoms.Device;
    using Files.Comparer;
    using Merge;
    using Merge.UI;

    public interface IUserAreasMergeViewModel
    {
        DiffBuilder? DiffInfo { get; set; }

        IDeviceController? TargetController { get; }

        UserAreasDiffContainer? UserAreaContainer { get; }

        MergeAction MergeAction { get; }

        MergeChangeType MergeChangeType { get; }

        MergeStatus MergeStatus { get; }

        /// <summary>
        /// Three-valued, so null is a state distinct from true and false.
        /// </summary>
        bool? SourceSelected { get; set; }

        void Refresh();
    }
}
