/*
 * Reads the transfer-I/O cycle time and its automatic flag from a device controller's property
 * tree, handing GetValue defaults of 4 and false.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.TransferIo
{
    public static class Extensions
    {
        public static uint GetCycleTime(this IDeviceController controller)
        {
            return controller.PropertiesRoot.GetValue<uint>("TransferIoApplication/CycleTime", 4);
        }

        public static bool GetCycleTimeAutomatic(this IDeviceController controller)
        {
            return controller.PropertiesRoot.GetValue<bool>("TransferIoApplication/CycleTimeAutomatic", false);
        }
    }
}
