/*
 * File abstraction that reports existence, path, name and length. It returns streams to read,
 * write or create the file, and can delete it.
 */
using System.IO;

namespace BelneVel.KrlController.Core.IO
{
    public interface IKrlFileInfo
    {
        string Parent { get; }

        bool Exists { get; }

        string FullPath { get; }

        string Name { get; }

        long Length { get; }

        Stream OpenRead();

        Stream OpenWrite();

        void Delete();

        Stream Create();
    }
}
