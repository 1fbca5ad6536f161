using System.IO;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    /// <summary>
    /// Interface used for testability and dependency injection of <see cref="System.IO.File"/>
    /// </summary>
    public interface IFile
    {
        /// <summary>
        /// Opens a stream that the caller must dispose.
        /// </summary>
        FileStream OpenRead([NotNull] string instructionDownloadUrl);

        void Delete([NotNull] string filePath);

        /// <summary>
        /// Accepts null, unlike the other members.
        /// </summary>
        bool Exists([CanBeNull] string filePath);

        string ReadAllText([NotNull] string bundleFilePath);
    }
}
