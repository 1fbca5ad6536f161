using BelneVel.CoreUtil.FeatureFlags;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// The attribute registers this enum with the feature flag mechanism. The members have the
    /// implicit values 0 and 1, so reordering them changes their numbers.
    /// </summary>
    [FeatureFlags("Snow")]
    public enum FeatureFlags
    {
        /// <summary>
        /// Test with PTP_H_FR7_KR10_R1100_3
        /// </summary>
        CRDB00067735_ChangeVal_FM,

        /// <summary>
        /// PBI 408484
        /// </summary>
        PBI_408484_OptionProfileLink,
    }
}
