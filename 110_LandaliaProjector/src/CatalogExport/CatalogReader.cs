/*
 * Opens a catalog file through an object store and pulls objects out of it. It can return every
 * named domain object of a requested type, or the machines it lists through an optional machine
 * catalog service. The constructor creates the store from the given manager, sets its project
 * extension to the catalog extension and subscribes to both version-conflict events. Dispose
 * removes those subscriptions, closes the solution if it is open and disposes the store. Each read
 * method opens the solution from the file's full path before reading the working catalog.
 */
namespace Landalia.Projector.CatalogExport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;

    using global::BelneVel.Atoms;
    using global::BelneVel.MadaConfiguration.Interfaces;

    public class CatalogReader : IDisposable
    {
        /// <summary>
        /// Catalog file; its full path is passed to the solution's Open on every read call.
        /// </summary>
        private readonly FileInfo file;

        /// <summary>
        /// Null when the two-argument constructor is used, in which case GetMachines throws instead
        /// of reading.
        /// </summary>
        private readonly IMachineCatalogService machineCatalogService;

        private readonly IObjectStore objectStore;

        private bool disposed;

        public CatalogReader(IObjectStoreManager objectStoreManager, FileInfo file)
            : this(objectStoreManager, file, null)
        {
        }

        public CatalogReader(IObjectStoreManager objectStoreManager, FileInfo file, IMachineCatalogService machineCatalogService)
        {
            this.file = file;
            this.machineCatalogService = machineCatalogService;
            this.objectStore = objectStoreManager.Create();
            // Set before any Open call, so the store already uses the catalog's extension when the
            // file is opened.
            this.objectStore.Configuration.ProjectExtension = this.objectStore.Configuration.CatalogExtension;

            // Both handlers set Cancel to false, so opening goes ahead despite a catalog or
            // solution version conflict.
            this.objectStore.Solution.CatalogVersionConflict += this.SolutionOnCatalogVersionConflict;
            this.objectStore.Solution.SolutionVersionConflict += this.SolutionOnSolutionVersionConflict;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public List<T> GetElementsFromCatalog<T>()
            where T : class, INamedDomainObject
        {
            this.objectStore.Solution.Open(this.file.FullName);
            // ToList runs the lazy tree walk at once, while the solution is open, rather than when
            // the caller later enumerates.
            return GetElementFromChildren<T>(this.objectStore.Solution.WorkingCatalog.Children).ToList();
        }

        public IEnumerable<IKinematicMachineReference> GetMachines()
        {
            if (this.machineCatalogService == null)
            {
                throw new InvalidOperationException("No machineCatalogService available to read catalog " + this.file.FullName);
            }

            this.objectStore.Solution.Open(this.file.FullName);
            return this.machineCatalogService.GetMachinesCatalogHandler(this.objectStore.Solution.WorkingCatalog).GetMachines();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.objectStore.Solution.CatalogVersionConflict -= this.SolutionOnCatalogVersionConflict;
                    this.objectStore.Solution.SolutionVersionConflict -= this.SolutionOnSolutionVersionConflict;

                    // Close is called only on an open solution, so disposing a reader that never
                    // read anything skips it.
                    if (this.objectStore.Solution.IsOpen)
                    {
                        this.objectStore.Solution.Close();
                    }

                    this.objectStore.Dispose();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Depth-first walk. A child of type T is yielded before the contents of that child, if it
        /// is a composite, are searched. For a composite A of type T holding B of type T, the order
        /// is A, B. Objects that are neither T nor composite are skipped.
        /// </summary>
        private static IEnumerable<T> GetElementFromChildren<T>(IEnumerable<IObject> children) where T : class, INamedDomainObject
        {
            foreach (IObject child in children)
            {
                INamedDomainObject namedDomainObject = child as INamedDomainObject;

                if (namedDomainObject != null)
                {
                    T typeObject = namedDomainObject as T;

                    if (typeObject != null)
                    {
                        yield return typeObject;
                    }
                }

                var childComposite = child as IComposite;
                if (childComposite != null)
                {
                    foreach (T element in GetElementFromChildren<T>(childComposite.Children))
                    {
                        yield return element;
                    }
                }
            }
        }

        private void SolutionOnCatalogVersionConflict(object sender, CatalogVersionConflictEventArgs e)
        {
            e.Cancel = false;
        }

        private void SolutionOnSolutionVersionConflict(object sender, SolutionVersionConflictEventArgs e)
        {
            e.Cancel = false;
        }
    }
}
