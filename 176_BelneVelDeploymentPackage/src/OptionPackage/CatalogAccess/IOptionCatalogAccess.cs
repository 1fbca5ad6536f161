/*
 * Looks up an option description by identifier; the access object is disposable.
 */
using BelneVel.Atoms.Device;
using System;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
    public interface IOptionCatalogAccess : IDisposable
    {
        IOptionDescription GetOptionFromCatalog(string identifier);
    }
}
