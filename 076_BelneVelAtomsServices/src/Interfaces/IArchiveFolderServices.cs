/*
 * Computes one int hash code over the files of a root archive folder.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using Syritia.Archive;

    public interface IArchiveFolderServices
    {
        #region methods

        int BuildHashCodeOnFiles(IArchiveFolder rootFolder);

        #endregion
    }
}
