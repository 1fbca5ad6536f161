/*
 * Pairs a loaded catalog with the option description it belongs to; it is disposable, so callers
 * dispose it after use.
 */
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;
using System;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
    public interface ILoadedOptionCatalog : IDisposable
    {
        ICatalog Catalog { get; }

        IOptionDescription OptionDescription { get; }
    }
}
