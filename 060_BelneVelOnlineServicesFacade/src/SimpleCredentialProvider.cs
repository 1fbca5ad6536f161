using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Implements an ICredentialProvider that provides static credentials.
    /// </summary>
    public class SimpleCredentialProvider : ICredentialProvider
    {
        /// <summary>
        /// Static, so credentials are shared by every instance in the process; keys are matched by
        /// DeviceInfoComparer instead of reference equality.
        /// </summary>
        private static readonly Dictionary<DeviceInfo, NetworkCredential> CredentialCache =
            new Dictionary<DeviceInfo, NetworkCredential>(new DeviceInfoComparer());

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCredentialProvider"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is mandatory because SimpleCredentialProvider is instantiated
        /// indirectly by the Facade implementation.
        /// </remarks>
        [UsedImplicitly]
        public SimpleCredentialProvider()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCredentialProvider"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="credentials">The credentials to use for authentication.</param>
        public SimpleCredentialProvider([NotNull] DeviceInfo target, [NotNull] NetworkCredential credentials)
        {
            // Both arguments are checked before anything reaches the shared cache.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }

            // Stores into the static cache, so it also affects instances created earlier.
            SetCredentials(target, credentials);
        }

        /// <summary>
        /// Returns the credential that should be used by a client, e.g. a facade.
        /// </summary>
        /// <value>The credential to use for authentication.</value>
        public MessageCredentialType CredentialType
        {
            get
            {
                return MessageCredentialType.UserName;
            }
        }

        /// <summary>
        /// Confirms a previously provided credential.
        /// </summary>
        /// <param name="target">The device the credential is for.</param>
        public void ConfirmCredentials(DeviceInfo target)
        {
        }

        /// <summary>
        /// Retrieves the username credentials from cache.
        /// </summary>
        /// <param name="target">The device the credentials are used for.</param>
        /// <returns>The appropriate NetworkCredentials.</returns>
        public object GetCredentials(DeviceInfo target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            NetworkCredential networkCredential;

            // A device with no cached entry fails with an exception instead of returning null.
            if (!CredentialCache.TryGetValue(target, out networkCredential))
            {
                throw new NoCredentialsAvailableException(target);
            }

            return networkCredential;
        }

        /// <summary>
        /// Sets and caches the username credentials.
        /// </summary>
        /// <param name="target">The device the credentials are used for.</param>
        /// <param name="credentials">The NetworkCredentials associated with the target</param>
        public void SetCredentials(DeviceInfo target, object credentials)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // A null value also fails this check, so null credentials are never cached.
            if (!(credentials is NetworkCredential))
            {
                throw new ArgumentException("credentials");
            }
            // The remove before the indexer store also replaces the key object, so the newest
            // DeviceInfo instance is kept as the key.
            if (CredentialCache.ContainsKey(target))
            {
                CredentialCache.Remove(target);
            }
            CredentialCache[target] = (NetworkCredential)credentials;
        }

        /// <summary>
        /// Rejects a previously provided credential.
        /// </summary>
        /// <param name="target">The device the credential is for.</param>
        public void RejectCredentials(DeviceInfo target)
        {
        }

        /// <summary>
        /// Gets the credentials out of the cache.
        /// </summary>
        /// <param name="target">The device the credentials are used for.</param>
        /// <param name="credentials">The appropriate NetworkCredentials.</param>
        /// <returns>
        /// <see langword="true"/> if cache for the device contains credentials; otherwise, <see langword="false"/>.
        /// </returns>
        public bool TryGetCredentials(DeviceInfo target, out object credentials)
        {
            // Unlike GetCredentials there is no null check on target, so a null target fails
            // inside the dictionary lookup.
            credentials = CredentialCache.ContainsKey(target) ? CredentialCache[target] : null;

            return credentials != null;
        }
    }
}
