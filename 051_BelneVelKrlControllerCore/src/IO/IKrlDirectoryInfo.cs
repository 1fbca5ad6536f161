/*
 * Directory abstraction for the controller file system. It reports existence and paths, lists
 * child directories and files, resolves a file or directory by path, and can create or delete
 * itself.
 */
using System.Collections.Generic;

namespace BelneVel.KrlController.Core.IO
{
    public interface IKrlDirectoryInfo
    {
        string Parent { get; }

        bool Exists { get; }

        string FullPath { get; }

        string Name{ get; }

        IEnumerable<IKrlDirectoryInfo> GetDirectories();

        IEnumerable<IKrlFileInfo> GetFiles();

        IKrlFileInfo GetFile(string path);

        IKrlDirectoryInfo GetDirectory(string path);

        void Delete();

        void Create();
    }
}
