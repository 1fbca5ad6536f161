/*
 * Safety product codes stored as unsigned integers.
 */
namespace BelneVel.SafetyConfig.SafetyProducts
{
    public enum SafetyProductEnum : uint
    {
        None = 0u,
        SafeSingleBrake = 32u,
        SafeRangeMonitoring = 64u,
        SafeVelocityMonitoring = 128u,
        SafeOperation = 255u,
        /// <summary>
        /// Unassigned members count on from 255, so All is 256 and SICx48 is 261.
        /// </summary>
        All,
        AnySafeOperation,
        EXM,
        SICx32,
        SICx46,
        SICx48,
        SafeSingleBreak = SafeSingleBrake,
        /// <summary>
        /// Counting resumes after the alias value 32, so Sco is 33 and Sop83 is 34.
        /// </summary>
        Sco,
        Sop83,
    }
}
