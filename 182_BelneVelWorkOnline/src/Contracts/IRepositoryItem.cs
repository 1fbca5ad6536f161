/*
 * Members shared by repository files and directories: existence, name, paths, owning repository
 * and deletion.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public interface IRepositoryItem
    {
        bool Exists { get; }
        string FullPath { get; }
        string Name { get; }
        string RepositoryPath { get; }
        IFileRepository Repository { get; }
        void Delete();
    }
}
