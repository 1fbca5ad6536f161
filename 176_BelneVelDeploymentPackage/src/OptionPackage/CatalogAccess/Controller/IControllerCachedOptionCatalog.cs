using System;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.Controller
{
    /// <summary>
    ///     Liefert aus dem Paketcache einen Katalog und die dazugehörige Paketbeschreibung zurück
    /// </summary>
    public interface IControllerCachedOptionCatalog : IDisposable
    {
        /// <summary>
        ///     Liefert den zwischengepufferten Bibliothekskatalog zurück
        /// </summary>
        ICatalog Catalog { get; }

        /// <summary>
        ///     Liefert die Paketbeschreibung aus dem Paketcache zurück
        /// </summary>
        IOptionDescription OptionDescription { get; }
        
        /// <summary>
        ///     Liefert den Pfad des Paketes aus dem Paketcache
        /// </summary>
        string PackagePath { get; }
    }
}
