using BelneVel.CoreUtil.FeatureFlags;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Feature flags of the fieldbus merge.
    /// </summary>
    [FeatureFlags("FieldbusMerge")]
    public enum FeatureFlags
    {
        /// <summary>
        /// Allows merging into a controller whose project is open (active) in the FDT frame.
        /// </summary>
        MergeOnActiveController,
    }
}
