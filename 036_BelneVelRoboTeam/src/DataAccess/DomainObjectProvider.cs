using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.DataAccess
{
    /// <summary>
    ///     Provides methods to access and search for DomainObjects.
    /// </summary>
    public class DomainObjectProvider : IDomainObjectProvider
    {
        private readonly ICell cell;
        private readonly Syritia.ObjectStore.IObjectStore objectStore;

        public DomainObjectProvider(Syritia.ObjectStore.IObjectStore objectStore, ICell cell)
        {
            this.objectStore = objectStore;
            this.cell = cell;
        }

        /// <summary>
        ///     Indicates whether a Domain Object with the given ID exists.
        /// </summary>
        /// <param name="id">The ID to check.</param>
        /// <returns>True, if the object exists, otherwise false.</returns>
        public bool DomainObjectExists(string id)
        {
            try
            {
                return objectStore.DomainObjectManager.GetDomainObject(cell, id) != null;
            }
            catch (System.Exception)
            {
            }

            try
            {
                return objectStore.DomainObjectManager.GetDomainObject(id) != null;
            }
            catch (System.Exception)
            {
            }

            return false;
        }

        /// <summary>
        ///     Returns a Domain Object by its ID.
        /// </summary>
        /// <param name="id">The ID of the Domain Object.</param>
        /// <typeparam name="T">The type of the Domain Object.</typeparam>
        /// <returns>The Domain Object, in case of an error the default value of T.</returns>
        public T GetDomainObjectById<T>(string id) where T : INamedDomainObject
        {
            try
            {
                return (T)objectStore.DomainObjectManager.GetDomainObject(cell, id);
            }
            catch (System.Exception)
            {
            }

            try
            {
                return (T)objectStore.DomainObjectManager.GetDomainObject(id);
            }
            catch (System.Exception)
            {
            }

            return default(T);
        }

        /// <summary>
        ///     ID is equal to Domain Object path.
        /// </summary>
        public string GetId(INamedDomainObject domainObject)
        {
            return objectStore.DomainObjectManager.GetPath(cell, domainObject);
        }
    }
}
