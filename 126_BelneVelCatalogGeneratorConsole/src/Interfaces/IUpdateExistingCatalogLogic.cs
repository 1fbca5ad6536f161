using System;

namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The update existing catalog logic.
    /// </summary>
    public interface IUpdateExistingCatalogLogic : IDisposable
    {
        /// <summary>
        ///     Updates the existing catalog.
        /// </summary>
        void UpdateExistingCatalog();
    }
}
