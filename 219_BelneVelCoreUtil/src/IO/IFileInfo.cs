namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    public interface IFileInfo
    {
        bool Exists { get; }

        string FullName { get; }

        string Name { get; }

        bool IsReadOnly { get; set; }

        Stream OpenRead();

        void Delete();
    }
}
