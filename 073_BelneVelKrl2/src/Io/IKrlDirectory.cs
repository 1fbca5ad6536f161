/*
 * A directory of an IKrlFileSystem, linked to its parent and exposing its files and subdirectories
 * as read-only collections. Files and subdirectories are created, fetched and deleted by name, and
 * a file can be moved by name to a new full path.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Io
{
    /// <summary>
    /// A directory within a KRL file system.
    /// </summary>
    public interface IKrlDirectory
    {
        IKrlFileSystem FileSystem { get; }

        IKrlDirectory Parent { get; }

        string FullPath { get; }

        string Name { get; }

        IReadOnlyCollection<IKrlFile> Files { get; }

        IReadOnlyCollection<IKrlDirectory> Directories { get; }

        void Delete();

        IKrlFile CreateFile(string name);

        IKrlFile GetFile(string name);

        void DeleteFile(string name);

        void MoveFile(string name, string newFullPath);

        IKrlDirectory CreateDirectory(string name);

        IKrlDirectory GetDirectory(string name);

        void DeleteDirectory(string name);
    }
}
