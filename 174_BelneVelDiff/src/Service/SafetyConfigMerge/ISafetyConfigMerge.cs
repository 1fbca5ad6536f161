using JetBrains.Annotations;
using BelneVel.Diff.Service.Safety;
using BelneVel.Merge;

namespace BelneVel.Diff.Service.SafetyConfigMerge
{
    /// <summary>
    /// The interface for a safety merge between two safetyPersistences.
    /// </summary>
    public interface ISafetyConfigMerge
    {
        /// <summary>
        /// Gets the merge action.
        /// </summary>
        /// <param name="targetPeristence">The target persitence.</param>
        /// <param name="sourcePersistence">The source persistence.</param>
        /// <param name="targetDescription">The target description.</param>
        /// <param name="sourceDescription">The source description.</param>
        /// <returns>The merge action.</returns>
        MergeAction GetMergeType(
            [NotNull] ISafetyPersistence targetPeristence,
            [NotNull] ISafetyPersistence sourcePersistence,
            [NotNull] ISafetyDescription targetDescription,
            [NotNull] ISafetyDescription sourceDescription);
        /// <summary>
        /// Merges the safety configuration.
        /// </summary>
        /// <param name="target">The target description.</param>
        /// <param name="source">The source description.</param>
        /// <param name="targetPersistence">The target persistence.</param>
        void MergeSafetyConfiguration(
            [NotNull] ISafetyDescription target,
            [NotNull] ISafetyDescription source,
            [NotNull] ISafetyPersistence targetPersistence);
        /// <summary>
        /// Merges the safety repository.
        /// </summary>
        /// <param name="target">The target persistence.</param>
        /// <param name="source">The source persistence.</param>
        void MergeSafetyRepository([NotNull] ISafetyPersistence target, [NotNull] ISafetyPersistence source);
    }
}
