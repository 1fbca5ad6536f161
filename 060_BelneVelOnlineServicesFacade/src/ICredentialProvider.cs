using System.ServiceModel;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface for credential providers.
    /// </summary>
    public interface ICredentialProvider
    {
        /// <summary>
        /// Gets the type of the credential.
        /// </summary>
        MessageCredentialType CredentialType { get; }

        /// <summary>
        /// Confirms the credential for the target device
        /// </summary>
        /// <param name="target">Device to send.</param>
        void ConfirmCredentials(DeviceInfo target);

        /// <summary>
        /// Gets the credential for the given target device.
        /// </summary>
        /// <param name="target">The target of the credentials.</param>
        /// <returns>The credentials or null, if not available</returns>
        object GetCredentials([NotNull] DeviceInfo target);

        /// <summary>
        /// Sets the credential for the given target device.
        /// </summary>
        /// <param name="target">The target of the credentials.</param>
        /// <param name="credentials">The credential object to be set.</param>
        void SetCredentials([NotNull] DeviceInfo target, object credentials);

        /// <summary>
        /// Rejects the given credentials.
        /// </summary>
        /// <param name="target">The target device of the credentials.</param>
        void RejectCredentials([NotNull] DeviceInfo target);

        /// <summary>
        /// Gets the credential for the given target device.
        /// </summary>
        /// <param name="target">The target of the credentials.</param>
        /// <param name="credentials">The credentials for the target.</param>
        /// <returns><c>true</c> in case, that there are credentials available for the target.</returns>
        bool TryGetCredentials(DeviceInfo target, out object credentials);
    }
}
