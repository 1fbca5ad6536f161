using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// The sources the safety configuration names in the errors it reports.
    /// </summary>
    internal static class SafetyConfigErrorSource
    {
        public const ExceptionSource SafetyPackageInstallationHandling = ExceptionSource.SafetyConfig;
    }
}
