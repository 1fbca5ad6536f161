/*
 * Contract that returns the root archive folder for a device controller.
 */
using Syritia.Archive;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.FileImportExport
{
    public interface IExternalFiles
    {
        IArchiveFolder GetRootFolder(IDeviceController deviceController);
    }
}
