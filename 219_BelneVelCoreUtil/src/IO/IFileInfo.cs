/*
 * The subset of a file's state and operations that FileInfoProxy exposes from a FileInfo.
 */
namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    public interface IFileInfo
    {
        bool Exists { get; }

        string FullName { get; }

        string Name { get; }

        bool IsReadOnly { get; set; }

        System.DateTime CreationTime { get; }

        Stream OpenRead();

        void Delete();
    }
}
