/*
 * Command contract that adds an active device to a catalog and returns the resulting device.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands;

public interface IAddActiveDeviceToCatalogCommand : ICommand
{
    IActiveDevice ActiveDevice { get; set; }

    IActiveDevice Execute(ICatalog catalog);
}
