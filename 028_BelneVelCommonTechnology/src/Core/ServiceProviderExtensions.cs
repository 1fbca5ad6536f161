using System;
using Syritia.Components;

namespace BelneVel.Common.Technology.Core
{
    /// <summary>
    /// Service lookups that fail loudly when a service the code cannot do without is missing.
    /// </summary>
    public static class ServiceProviderExtensions
    {
        public static T GetEssentialService<T>(this IServiceProvider serviceProvider)
            where T : class
        {
            var service = serviceProvider?.GetService(typeof(T)) as T;
            if (service == null)
            {
                throw new ServiceNotFoundException(typeof(T).FullName);
            }

            return service;
        }

        /// <summary>
        /// The service of type T the provider offers; null when it offers none. Called by its class name (not as an
        /// extension, so it does not compete with the component framework's own GetService extension).
        /// </summary>
        public static T GetService<T>(IServiceProvider serviceProvider)
            where T : class
        {
            return serviceProvider?.GetService(typeof(T)) as T;
        }
    }
}
