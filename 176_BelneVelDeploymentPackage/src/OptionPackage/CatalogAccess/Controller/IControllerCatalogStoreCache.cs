using System;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.Controller
{
    /// <summary>
    /// Schnittstelle der Klasse für einen allgemeinen Cache von Katalogen, die aus Optionspaketen gelesen werden,
    /// sowohl aus Paketverzeichnissen (<see cref="IControllerCatalogLoader.LoadCatalogFromPackage"/>)
    /// </summary>
    public interface IControllerCatalogStoreCache : IDisposable
    {
        /// <summary>
        /// Läd einen Katalog mit Paketbeschreibung aus einem Optionspaket
        /// </summary>
        /// <param name="optionPackagePath">Pfad auf ein Optionspaket</param>
        /// <returns>Gibt den geladenen Katalog und die dazugehörige Paketbeschreibung zurück, oder im Fehlerfall null</returns>
        IControllerCachedOptionCatalog LoadCatalog(string optionPackagePath);
    }
}
