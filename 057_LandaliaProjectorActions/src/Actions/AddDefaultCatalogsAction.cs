using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.DeviceControllerActions;
using BelneVel.AtomsServices.Interfaces;

namespace Landalia.Projector.Actions.Actions
{
    /// <summary>
    /// Adds all default catalogs to the catalog list of a solution.
    /// </summary>
    internal class AddDefaultCatalogsAction : IAddDefaultCatalogsAction
    {
        private readonly ICatalogService catalogService;

        private readonly ILogger logger = LoggerFactory.GetLogger<AddDefaultCatalogsAction>();

        /// <summary>
        /// Creates a new instance of <see cref="AddDefaultCatalogsAction"/>.
        /// </summary>
        /// <param name="catalogService">The catalog service.</param>
        /// <exception cref="ArgumentNullException">The catalog service is null.</exception>
        public AddDefaultCatalogsAction([NotNull] ICatalogService catalogService)
        {
            this.catalogService = catalogService ?? throw new ArgumentNullException("catalogService");
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="context">The action context.</param>
        public void Execute(IGenerationContext context)
        {
            // Each default catalog is added only if it is missing, so repeated runs do not add
            // duplicates.
            foreach (var catalogName in GetDefaultCatalogs())
            {
                // skip if catalog is already added
                if (this.catalogService.ContainsCatalog(catalogName))
                {
                    continue;
                }

                // add catalog
                AddCatalog(catalogName);
            }
        }

        private void AddCatalog(string catalogName)
        {
            logger.Info("Adding catalog " + catalogName);

            // Unlike AddCatalogAction, the file is looked up under the catalog service's catalogs
            // path.
            this.catalogService.AddCatalog(Path.Combine(this.catalogService.GetCatalogsPath(), catalogName + this.catalogService.CatalogExtension));
        }

        private IEnumerable<string> GetDefaultCatalogs()
        {
            yield return "LandaliaControllers";
            yield return "Robots";
            yield return "ExternalKinematics";
        }
    }
}
