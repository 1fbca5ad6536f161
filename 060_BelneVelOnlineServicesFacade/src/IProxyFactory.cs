using System.ServiceModel;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface for a factory that creates proxies for the services.
    /// </summary>
    /// <typeparam name="T"> The service type.</typeparam>
    public interface IProxyFactory<out T>
    {
        #region Properties

        /// <summary>
        /// Gets the target.
        /// </summary>
        DeviceInfo Target { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Creates a proxy.
        /// </summary>
        /// <param name="credentialProvider">The credential provider.</param>
        /// <returns>The proxy for the service.</returns>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        T CreateProxy([NotNull] ICredentialProvider credentialProvider);

        /// <summary>
        /// Gets the settings for the proxy.
        /// </summary>
        /// <value>The proxy settings.</value>
        ProxySettings ProxySettings { get; }

        #endregion
    }
}
