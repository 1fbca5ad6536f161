/*
 * Loads disposable option catalogs from an option package path, with an overload that also takes
 * an option name.
 */
using System;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
    public interface IOptionCatalogStore : IDisposable
    {
        ILoadedOptionCatalog LoadCatalog(string optionPackagePath);

        ILoadedOptionCatalog LoadCatalog(string optionPackagePath, string optionName);
    }
}
