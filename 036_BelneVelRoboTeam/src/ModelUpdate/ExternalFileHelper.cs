using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.RoboTeam.ModelUpdate
{
  /// <summary>
  /// Checksums of a device controller's external files, to tell whether a file changed since the
  /// last update.
  /// </summary>
  class ExternalFileHelper
  {
    private readonly IObjectStore objectStore;

    public ExternalFileHelper(IObjectStore objectStore)
    {
      this.objectStore = objectStore;
    }

    /// <summary>
    /// The MD5 checksum of the controller's external file <paramref name="filePath"/>; an empty
    /// array when the controller has no such file.
    /// </summary>
    public byte[] CalculateChecksum(string filePath, IDeviceController deviceController)
    {
      var fileProvider = objectStore.GetService<IExternalFileProvider>();
      var archiveFile = fileProvider != null ? fileProvider.GetArchiveFile(deviceController, filePath) : null;
      return (archiveFile != null ? archiveFile.ComputeCheckSum() : null) ?? new byte[0];
    }
  }
}
