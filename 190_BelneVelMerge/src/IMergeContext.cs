using System.Windows;

using JetBrains.Annotations;

namespace BelneVel.Merge
{
    /// <summary>
    /// One kind of merge. PrepareMerge comes before any ComputePreview, and then either
    /// CompleteMerge or DiscardMerge ends the merge. The source may be null wherever it is marked
    /// CanBeNull.
    /// </summary>
    public interface IMergeContext
    {
        /// <summary>
        /// Prepares a merge for completion. This method is called before any <see cref="ComputePreview"/>.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        void PrepareMerge(object target, [CanBeNull] object source);

        /// <summary>
        /// Determines whether this instance can <see cref="CompleteMerge">complete merge</see>.
        /// </summary>
        /// <returns>
        /// True if instance can complete merge.
        /// </returns>
        bool CanCompleteMerge();

        /// <summary>
        /// Completes the merge.
        /// </summary>
        void CompleteMerge();

        /// <summary>
        /// Determines whether this instance can <see cref="ComputePreview"/>.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        /// <returns>Availability based on target and source object.</returns>
        AvailabilityData IsAvailable([NotNull] object target, [CanBeNull] object source);

        /// <summary>
        /// Computes the preview.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        /// <returns>Diff data from source interpreted as a difference from the target.</returns>
        PreviewData ComputePreview([NotNull] object target, [CanBeNull] object source);

        /// <summary>
        /// Discards the whole merge.
        /// </summary>
        void DiscardMerge();

        /// <summary>
        /// Gets the icon.
        /// </summary>
        object Icon { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the description that will be displayed
        /// Example: Value :\"2.50\"\n <see cref="MergeAction.Change"/> ->Value :\"5.00\"\n <see cref="MergeAction.Add"/> \n <see cref="MergeAction.Delete"/> 
        /// </summary>
        string Description { get; }
    }
}
