/*
 * Contract for building an IFileInfo from a file path.
 */
using JetBrains.Annotations;

namespace BelneVel.CoreUtil.IO
{
    public interface IFileInfoFactory
    {
        [NotNull]
        IFileInfo Create([NotNull] string filePath);
    }
}
