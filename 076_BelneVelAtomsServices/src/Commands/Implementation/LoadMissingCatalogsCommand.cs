/*
 * Adds to a solution those catalogs its metadata lists that are not loaded yet. For each known
 * catalog it skips one already loaded under its display name, then resolves a file path. It also
 * skips unresolved paths and any file whose name matches the solution's, then calls AddCatalog.
 * Execute(solution) does the work directly; DoExecute only forwards the Solution property, which
 * throws ArgumentNullException if it was never set.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class LoadMissingCatalogsCommand : CommandBase, ILoadMissingCatalogsCommand
    {
        public LoadMissingCatalogsCommand(IObjectStore objectStore) : base(objectStore)
        {           
        }

        public override string CommandName => "BelneVel.LoadMissingCatalogsCommand";

        public ISolution Solution { get; set; }

        public void Execute([NotNull] ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException(nameof(solution));
            }

            var solutionKnownCatalogs = SolutionMetadataManager.GetSolutionKnownCatalogs(solution);
            foreach (var catalog in solutionKnownCatalogs)
            {
                if (solution.Catalogs.Keys.Any(c => c.Equals(catalog.DisplayName)))
                {
                    continue;
                }

                var catalogPath = GetCatalogPath(catalog, ObjectStore);
                if (string.IsNullOrEmpty(catalogPath))
                {
                    continue;
                }

                var fileName = Path.GetFileNameWithoutExtension(catalogPath);
                // The comparison ignores case, so a catalog file named after the solution itself
                // is never added to it.
                if (String.Equals(solution.Name, fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                solution.AddCatalog(catalogPath);
            }
        }

        /// <summary>
        /// Tries catalog.Name as an existing file path first. Otherwise it builds a path from the
        /// display name, the configured catalog extension, the default catalog directory and the
        /// startup path, and returns null when that file does not exist.
        /// </summary>
        private static string GetCatalogPath(CatalogLabel catalog, IObjectStore objectStore)
        {
            if (catalog == null || objectStore == null)
            {
                return null;
            }
            if (File.Exists(catalog.Name))
            {
                return catalog.Name;
            }

            // ChangeExtension replaces any text after the last dot, so a display name such as A.B
            // becomes A followed by the catalog extension.
            var fileName = Path.ChangeExtension(catalog.DisplayName, objectStore.Configuration.CatalogExtension);

            var fileLocation = Path.Combine(objectStore.Configuration.DefaultCatalogDirectory, fileName);
            // If the combined location is rooted, Path.Combine drops the startup path.
            var fullPath = Path.Combine(TheApplication.ApplicationStartupPath, fileLocation);

            return !File.Exists(fullPath) ? null : fullPath;
        }

        protected override void DoExecute()
        {
            Execute(Solution);
        }
    }
}
