/*
 * Provider factory that knows a single provider, DefaultToolAccessRightsProvider. One instance is
 * cached at a time: GetInstance keeps it while it is asked for an equal store and replaces it
 * otherwise. GetProviders creates a new provider on that store for each "*" or "DefaultTool" name.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.AtomsServices.AccessRights.Implementation
{
    internal class DefaultAccessRightsProviderFactory : IAccessRightsProviderFactory
    {
        private static DefaultAccessRightsProviderFactory instance;

        private DefaultAccessRightsProviderFactory(IObjectStore objectStore)
        {
            ObjectStore = objectStore;
        }

        private IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// After the first call, objectStore must not be null, since Equals is called on it.
        /// </summary>
        public static object GetInstance(IObjectStore objectStore)
        {
            if (instance == null || !objectStore.Equals(instance.ObjectStore))
            {
                instance = new DefaultAccessRightsProviderFactory(objectStore);
            }

            return instance;
        }

        /// <summary>
        /// Each matching name adds its own provider, so ["*", "DefaultTool"] yields two. Any other
        /// name, including a "-" item from a filter, throws AccessRightsException tagged
        /// HandledByCode.
        /// </summary>
        public ICollection<IAccessRightsProvider> GetProviders(IList<string> providerNames)
        {
            List<IAccessRightsProvider> providerList = new List<IAccessRightsProvider>();
            foreach (var name in providerNames)
            {
                if (name == "*" || name == "DefaultTool")
                {
                    providerList.Add(new DefaultToolAccessRightsProvider(ObjectStore));
                }
                else
                {
                    throw new AccessRightsException(ExceptionSource.HandledByCode, string.Format("Unknown AccessRightsProvider \"{0}\"!", name));
                }
            }

            return providerList;
        }
    }
}
