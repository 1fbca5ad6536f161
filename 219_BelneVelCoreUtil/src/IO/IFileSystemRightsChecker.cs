/*
 * Contract for asking whether the user can write to a path.
 */
using JetBrains.Annotations;

namespace BelneVel.CoreUtil.IO
{
    public interface IFileSystemRightsChecker
    {
        bool CanUserWriteToLocation([NotNull] string path);
    }
}
