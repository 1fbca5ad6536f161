using System;

namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The catalog generator interface.
    /// </summary>
    public interface ICreateNewCatalogLogic : IDisposable
    {
        /// <summary>
        ///     Creates the new catalog.
        /// </summary>
        void CreateNewCatalog();
    }
}
