using System.IO;

namespace BelneVel.Krl2.Io
{
    /// <summary>
    /// A file within a KRL file system.
    /// </summary>
    public interface IKrlFile
    {
        /// <summary>
        /// File node within a KRL file system.
        /// </summary>
        IKrlFileSystem FileSystem { get; }

        IKrlDirectory Parent { get; }

        string FullPath { get; }

        string Name { get; }

        /// <summary>
        /// Check before OpenRead.
        /// </summary>
        bool Exists { get; }

        Stream OpenRead();

        Stream OpenWrite();

        void Delete();

        /// <summary>
        /// Takes a full target path.
        /// </summary>
        void Move(string newFullPath);
    }
}
