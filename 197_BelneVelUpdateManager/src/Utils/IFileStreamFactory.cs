/*
 * Opens a FileStream from a name, FileMode and FileAccess, never returning null.
 */
using System.IO;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    public interface IFileStreamFactory
    {
        [NotNull]
        FileStream Create([NotNull] string fileName, FileMode mode, FileAccess access);
    }
}
