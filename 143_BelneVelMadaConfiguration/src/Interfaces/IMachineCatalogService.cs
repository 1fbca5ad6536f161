/*
 * Gets an IMachinesCatalogHandler from one of three sources: a catalog, a project, or a
 * Func<Stream> opener paired with a catalog name.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using Syritia.ObjectStore.Model;
    using System;
    using System.IO;

    public interface IMachineCatalogService
    {
        IMachinesCatalogHandler GetMachinesCatalogHandler(ICatalog catalog);

        IMachinesCatalogHandler GetMachinesCatalogHandler(IProject project);

        IMachinesCatalogHandler GetMachinesCatalogHandler(Func<Stream> open, string catalogName);
    }
}
