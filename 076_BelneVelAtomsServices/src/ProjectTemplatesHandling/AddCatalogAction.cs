/*
 * Adds the catalog named by Source to the object store's solution, resolving a relative Source
 * against the configured default catalog directory.
 */
using System;
using Syritia.Components;
using Syritia.ObjectStore;
using System.IO;

namespace BelneVel.AtomsServices.ProjectTemplatesHandling
{
    [Serializable]
    public class AddCatalogAction : Action
    {
        public override void Execute(IObjectStore objectStore, IServiceProvider serviceProvider)
        {
            string catalogPath = Source;
            // Example: a Source of "Robots.cat" is combined with DefaultCatalogDirectory, while a
            // rooted path is used unchanged.
            if (!Path.IsPathRooted(catalogPath))
            {
                catalogPath = Path.Combine(objectStore.Configuration.DefaultCatalogDirectory, Source);
            }
            objectStore.Solution.AddCatalog(catalogPath);
        }
    }
}
