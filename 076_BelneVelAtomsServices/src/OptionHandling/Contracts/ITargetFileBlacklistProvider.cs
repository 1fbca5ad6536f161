using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Interface for TargetFileBlacklistProvider
    /// </summary>
    public interface ITargetFileBlacklistProvider
    {
        /// <summary>
        /// Determines if the given path is blacklisted from the modified file recording.
        /// </summary>
        /// <param name="targetPath">The path to check.</param>
        /// <returns>True, if the given path is blacklisted, else false.</returns>
        bool IsBlacklisted([CanBeNull] string targetPath);
    }
}
