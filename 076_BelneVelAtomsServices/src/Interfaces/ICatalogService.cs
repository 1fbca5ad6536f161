namespace BelneVel.AtomsServices.Interfaces
{
    using System.Collections.Generic;

    using Syritia.ObjectStore.Model;

    using global::BelneVel.Atoms;

    /// <summary>
    /// Defines a catalog service used to handle physical catalogs.
    /// </summary>
    public interface ICatalogService
    {
        #region properties
        
        /// <summary>
        /// Contains the extension of the physical catalogs managed by the current
        /// <see cref="ICatalogService"/> instance.
        /// </summary>
        string CatalogExtension { get; }
        
        #endregion

        #region methods

        /// <summary>
        /// Determines whether a <see cref="ICatalog"/> with a specific id
        /// is already present in the service.
        /// </summary>
        bool ContainsCatalog(ICatalog catalog);

        /// <summary>
        /// Determines whether a <see cref="ICatalog"/> with a specific id
        /// is already present in the service.
        /// </summary>
        bool ContainsCatalog(string id);

        /// <summary>
        /// Add the given catalog.
        /// </summary>
        /// <param name="catalog">The catalog to load.</param>
        /// <returns>The loaded catalog.</returns>
        ICatalog AddCatalog(ICatalog catalog);

        /// <summary>
        /// Add a physical catalog specified with catalog.
        /// </summary>
        /// <param name="path">The path for loading the catalog.</param>
        /// <returns>The loaded catalog.</returns>
        ICatalog AddCatalog(string path);

        /// <summary>
        /// Removes a physical catalog.
        /// </summary>
        /// <param name="path">The path of the catalog.</param>
        /// <returns>A value indication wheter or not the catalog was removed.</returns>
        bool RemoveCatalog(string path);

        /// <summary>
        /// Returns the catalog for a given id.
        /// </summary>
        /// <param name="id">The id of the requested catalog.</param>
        /// <returns>The requested catalog.</returns>
        ICatalog GetCatalog(string id);

        /// <summary>
        /// Gets an element from a given catalog.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elementId">The <see cref="INamedDomainObject.ID"/> of the requested element.</param>
        /// <param name="catalog">The catalog to look into.</param>
        /// <returns>The requested <see cref="INamedDomainObject"/> if it exists, otherwise the method returns a value of null.</returns>
        /// <exception cref="System.ArgumentNullException">If the id argument is null.</exception>
        /// <exception cref="System.ArgumentNullException">If the catalog argument is null.</exception>
        T GetElement<T>(
            string elementId,
            ICatalog catalog) where T : class, INamedDomainObject;

        /// <summary>
        /// Gets an element from a given catalog.
        /// </summary>
        /// <typeparam name="T">Type of the element to look for.</typeparam>
        /// <param name="elementId">The <see cref="INamedDomainObject.ID"/> of the requested element.</param>
        /// <param name="catalogId">The catalog to look into.</param>
        /// <returns>The requested <see cref="INamedDomainObject"/> if it exists, otherwise the method returns a value of null.</returns>
        /// <exception cref="System.ArgumentNullException">If the catalog argument is null.</exception>
        /// <exception cref="System.ArgumentNullException">If the catalogId argument is null.</exception>
        T GetElement<T>(string elementId, string catalogId)
            where T : class, INamedDomainObject;

        /// <summary>
        /// Retrieves the physical catalog extension.
        /// </summary>
        string GetCatalogExtension();

        /// <summary>
        /// Provides the catalog path.
        /// </summary>
        /// <returns> The repository path as string.</returns>
        string GetCatalogsPath();

        /// <summary>
        /// Returns elements of a specific type from all loaded catalogs.
        /// </summary>
        IEnumerable<T> GetElements<T>() where T : class, INamedDomainObject;

        /// <summary>
        /// Returns elements of a specific type from a single catalog.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="catalogId">The catalog id specifies the catalog to look into.</param>
        ///
        /// <returns></returns>
        IEnumerable<T> GetElements<T>(string catalogId) where T : class, INamedDomainObject;

        /// <summary>
        /// Provides the name of the given catalog with the reposotiry catalog extension.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns> The complete catalog name.</returns>
        string GetCatalogNameWithExtension(string name);

        #endregion
    }
}
