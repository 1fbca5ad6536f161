using System;
using System.IO;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using BelneVel.AtomsServices.Interfaces;

namespace Landalia.Projector.Actions.Actions
{
    /// <summary>
    /// Adds a catalog to the catalog list of a solution.
    /// </summary>
    internal class AddCatalogAction : IAddCatalogAction
    {
        private readonly ICatalogService catalogService;

        private readonly ILogger logger = LoggerFactory.GetLogger<AddCatalogAction>();

        /// <summary>
        /// Creates a new instance of <see cref="AddCatalogAction"/>.
        /// </summary>
        /// <param name="catalogService">The catalog service.</param>
        public AddCatalogAction([NotNull] ICatalogService catalogService)
        {
            if (catalogService == null)
            {
                throw new ArgumentNullException("catalogService");
            }

            this.catalogService = catalogService;
        }

        /// <summary>
        /// Gets or sets name of the catalog.
        /// </summary>
        public string CatalogName { get; set; }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="context">The action context.</param>
        public void Execute(IGenerationContext context)
        {
            // A null or empty name is rejected before the catalog service is queried.
            if (string.IsNullOrEmpty(this.CatalogName))
            {
                throw new MissingActionParameterException("CatalogName", "AddCatalogAction");
            }

            // Adding is skipped when the catalog is already present, so running the action twice
            // has no further effect.
            if (!this.catalogService.ContainsCatalog(this.CatalogName))
            {
                logger.Info("Adding catalog " + this.CatalogName);

                // Catalogs are looked up in a Catalogs folder under the application startup path,
                // not the catalog service's own catalogs path; for example, the name Robots
                // resolves to Catalogs\Robots plus the service's catalog extension.
                var compcatalogsPath = System.IO.Path.Combine(Syritia.Components.ApplicationPaths.StartupPath, "Catalogs");

                this.catalogService.AddCatalog(Path.Combine(compcatalogsPath, this.CatalogName + this.catalogService.CatalogExtension));
            }
        }
    }
}
