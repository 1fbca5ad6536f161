/*
 * Imports network addresses either with no arguments or for one given controller.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using Atoms.Device;

    public interface INetworkImporter
    {
        void ImportNetworkAddresses();
        void ImportNetworkAddresses(IDeviceController controller);
    }
}
