/*
 * Supplies a temporary directory path, plus a variant keyed by a prefix.
 */
using JetBrains.Annotations;

namespace BelneVel.CoreUtil.IO
{
    public interface ITempPathProvider
    {
        [NotNull]
        string TempDirectory { get; }

        [NotNull]
        string GetTempDirectory([NotNull] string prefix);
    }
}
