namespace BelneVel.CoreUtil.IO
{
    public interface IDirectoryInfo
    {
        bool Exists { get; }

        string FullName { get; }

        string Name { get; }

        void Create();

        void Delete(bool recursive);

        void MoveTo(string destinationDirectoryName);

        IDirectoryInfo[] GetDirectories();

        IFileInfo[] GetFiles();

        IFileInfo[] GetFiles(string searchPattern);
    }
}
