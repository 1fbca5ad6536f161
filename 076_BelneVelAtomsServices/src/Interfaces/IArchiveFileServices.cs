/*
 * Reads an archive file's content as a string and writes a string back to it.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using Syritia.Archive;

    public interface IArchiveFileServices
    {
        #region methods

        string Read(IArchiveFile archiveFile);

        void Write(IArchiveFile archiveFile, string content);

        #endregion
    }
}
