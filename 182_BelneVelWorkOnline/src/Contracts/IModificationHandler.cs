/*
 * Receives callbacks for file and directory additions, deletions, changes and renames in one
 * repository; a directory rename also passes the old repository path.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public interface IModificationHandler
    {
        void OnFileAdded(IFile file);
        void OnFileDeleted(IFile file);
        void OnFileChanged(IFile file);
        void OnFileRenamed(IFile file);
        void OnDirectoryDeleted(IDirectory directory);
        void OnDirectoryAdded(IDirectory directory);
        void OnDirectoryRenamed(string oldRepositoryPath, IDirectory directory);
        IFileRepository Repository { get; }
    }
}
