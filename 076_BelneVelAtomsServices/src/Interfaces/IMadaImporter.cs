/*
 * Imports Mada either with no arguments or for one given controller.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using Atoms.Device;

    public interface IMadaImporter
    {
        void ImportMada();
        void ImportMada(IDeviceController controller);
    }
}
