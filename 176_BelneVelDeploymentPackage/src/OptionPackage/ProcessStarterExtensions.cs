using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Shorter calls of <see cref="IProcessStarter"/>.
    /// </summary>
    public static class ProcessStarterExtensions
    {
        /// <summary>
        /// Blocks until the process exits and returns its exit code, without an installation log.
        /// </summary>
        public static int StartProcessAndWaitForExit(this IProcessStarter processStarter, [NotNull] string fileName, [CanBeNull] string arguments)
        {
            return processStarter.StartProcessAndWaitForExit(fileName, arguments, null);
        }
    }
}
