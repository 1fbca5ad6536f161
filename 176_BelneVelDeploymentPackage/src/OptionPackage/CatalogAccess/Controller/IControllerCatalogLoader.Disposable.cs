using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.Controller
{
    /// <summary>
    ///     Schnittstelle der Klasse zum Laden eines Katalogs aus einem Paket
    /// </summary>
    public interface IControllerCatalogLoader : IDisposable
    {
        /// <summary>
        ///     Liefert einen Bibliothekskatalog aus dem Paket zurück.
        /// </summary>
        /// <param name="packagePath">Der Pfad auf das Paket.</param>
        /// <returns>Der Bibliothekskatalog. <see langword="null"/> wenn der Katalog nicht gefunden/geladen werden konnte.</returns>
        IObjectStore LoadCatalogFromPackage([NotNull] string packagePath);
    }
}
