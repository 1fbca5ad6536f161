using System.Collections.Generic;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Service lookup keyed by interface type and an optional instance name. A null name means the
    /// global provider.
    /// </summary>
    public interface ITraceConfigurationServiceProvider
    {
        /// <summary>
        /// Gets an service instance.
        /// </summary>
        /// <typeparam name="T">The service interface the instance provides.</typeparam>
        /// <param name="instanceName">The instance name. If null instance will be taken from global</param>
        /// <returns>Returns the requested service instance.</returns>
        T GetService<T>(string instanceName = null) where T : class;

        /// <summary>
        /// Gets all service instances.
        /// </summary>
        /// <typeparam name="T">The service interface the instance provides.</typeparam>
        /// <param name="instanceName">The name of the instance to get. If <c>null</c> all services of the global serivce provider will be returned.</param>
        /// <returns>Returns all requested service instance.</returns>
        IEnumerable<T> GetServices<T>(string instanceName = null) where T : class;

        /// <summary>
        /// Registers a service implementation.
        /// </summary>
        /// <typeparam name="T">The service interface the instance provides.</typeparam>
        /// <param name="implementation">The implementation that fullfills the <see cref="ITraceConfigurationServiceProvider.GetService{T}"/>.</param>
        /// <param name="instanceName">The name of the instance to get. If <c>null</c> the service will registered with the global serivce provider will be returned.</param>
        void RegisterService<T>(T implementation, string instanceName = null);

        /// <summary>
        /// Registers a service multiple implementations.
        /// </summary>
        /// <typeparam name="T">The service interface the instance provides.</typeparam>
        /// <param name="implementations">The implementations that will be available in <see cref="ITraceConfigurationServiceProvider.GetServices{T}"/>.</param>
        /// <param name="instanceName">The name of the instance to get. If <c>null</c> the service will registered with the global serivce provider will be returned.</param>
        void RegisterServices<T>(List<T> implementations, string instanceName = null);
    }
}
