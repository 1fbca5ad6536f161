using BelneVel.Atoms.Device;
using Syritia.ObjectStore;
using Syritia.Archive;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.Interfaces.OptionHandling
{
  /// <summary>
  /// This class is a wrapper to the external files functions, such as OptionService.CopyExternalFileProperties, Syritia.Archive.ArchiveCreator.Create, etc. This is needed for unit testing.
  /// </summary>
  public interface IExternalFilesUtilitiesWrapper
  {
    /// <summary>
    /// Every member passes through to the utility it wraps, so tests can replace it.
    /// </summary>
    void CopyExternalFileProperties(IObjectStore objectStore, IExternalFile sourceExternalFile, IExternalFile targetExternalFile);

    /// <summary>
    /// Copies the content of source into destination.
    /// </summary>
    void CopyFiles(IArchiveFile source, IArchiveFile destination);

    /// <summary>
    /// The overwriteExisting flag decides whether an existing archive file is replaced.
    /// </summary>
    IArchiveFile CreateArchiveFile(IObjectStore objectStore, string archiveFolderPath, IDomainObject domainObject, bool overwriteExisting);

    IArchiveFile GetArchiveFile(IExternalFile externalFile);
  }
}
