using System;
using BelneVel.Atoms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Manager for copying <see cref="INamedDomainModule"/>s between catalog and the current solution, (across
    /// <see cref="IPhysicalObject"/>s).
    /// </summary>
    public class PhysicalObjectManager
    {
        /// <summary>
        /// Copies a physical object into a working solution in the provided object store.
        /// </summary>
        /// <typeparam name="T">Type of the physical object.</typeparam>
        /// <param name="objectStore">The object store the physical object shall be copied into.</param>
        /// <param name="sourceObject">The original physical object.</param>
        /// <returns>The copied physical object.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// The provided original object cannot be copied into the solution.
        /// </exception>
        public static T CopyPhysicalObject<T>(
            IObjectStore objectStore,
            T sourceObject) where T : INamedDomainModule
        {
            // History entries go into the working project root when a project is open; otherwise
            // they go into the working catalog root.
            var booster = (objectStore.Solution.WorkingProject != null
                              ? objectStore.Solution.WorkingProject.Root
                              : objectStore.Solution.WorkingCatalog.Root) as IDomainRoot;
            var clpCatalog = objectStore.Solution.Catalogs["clpcat"];

            var copyInstance = sourceObject;
            // Objects not already parented by the "clpcat" catalog are first copied there. The
            // second copy then always starts from that catalog.
            if (!Equals(copyInstance.Parent, clpCatalog))
            {
                copyInstance =
                    (T)objectStore.DomainObjectManager.Copy(
                                                         sourceObject,
                                                         (IDomainRoot)clpCatalog);
            }

            var result =
                objectStore.DomainObjectManager.Copy(copyInstance, booster) as INamedDomainModule;

            // The result is null when the copy fails or does not produce an INamedDomainModule.
            if (result == null)
            {
                throw new InvalidOperationException("Cannot copy provided original object into the solution.");
            }

            return (T)result;
        }
    }
}
