/*
 * Contract for importing data from a named file for a device controller.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels
{
    interface IDataPreventer
    {
        void ImportData(IDeviceController deviceController, string fileName);
    }
}
