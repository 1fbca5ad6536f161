/*
 * Gives access to one named option package repository. Its settings are looked up by name in the
 * profile switch configuration on every query, so path, type and locality follow the current
 * configuration. For a repository that is not local, Connect and Disconnect build a network
 * connection from the repository path and from credentials obtained through a credentials
 * provider. That provider is created once, in the constructor. A local repository, missing
 * settings or missing credentials lead to no connection and a success result. GetNetworkConnection
 * is the shared gatekeeper for both calls.
 */
using System.Linq;

using JetBrains.Annotations;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Network;
using BelneVel.CoreUtil.Network.NetworkConnection;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents repository accessor that uses <see cref="INetworkConnection"/>.
    /// </summary>
    public class OnDemandOptionPackageRepositoryAccessor : OnDemandOptionPackageRepositoryAccessorBase
    {
        #region Fields

        private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;

        private readonly IRepositoryLocationAnalyzer repositoryLocationAnalyzer;

        #region Cached properties

        private readonly IDirectoryInfoFactory directoryInfoFactory;
        private readonly INetworkConnectionFactory networkConnectionFactory;
        private readonly ICredentialsProviderFactory credentialsProviderFactory;

        /// <summary>
        /// Created only in the constructor, and only when the repository's settings name a
        /// provider. It is null otherwise and does not follow later configuration changes.
        /// </summary>
        [CanBeNull]
        private readonly BelneVel.DeploymentPackage.OptionPackage.ICredentialsProvider credentialsProvider;
        #endregion

        #endregion

        public OnDemandOptionPackageRepositoryAccessor(
            [NotNull] string repositoryName,
            [NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor,
            [NotNull] IRepositoryLocationAnalyzer repositoryLocationAnalyzer,
            [NotNull] IDirectoryInfoFactory directoryInfoFactory,
            [NotNull] INetworkConnectionFactory networkConnectionFactory,
            [NotNull] ICredentialsProviderFactory credentialsProviderFactory,
            [NotNull] BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.IOptionPackageRepositoryAccessor optionPackageRepositoryAccessor)
            : base(repositoryName, optionPackageRepositoryAccessor)
        {
            // These assignments must come before GetRepositoryInfo below, which reads
            // profileSwitchConfigurationAccessor and the Name set by the base constructor.
            this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor ?? throw new System.ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
            this.repositoryLocationAnalyzer = repositoryLocationAnalyzer ?? throw new System.ArgumentNullException(nameof(repositoryLocationAnalyzer));
            this.directoryInfoFactory = directoryInfoFactory ?? throw new System.ArgumentNullException(nameof(directoryInfoFactory));
            this.networkConnectionFactory = networkConnectionFactory ?? throw new System.ArgumentNullException(nameof(networkConnectionFactory));
            this.credentialsProviderFactory = credentialsProviderFactory ?? throw new System.ArgumentNullException(nameof(credentialsProviderFactory));

            var repositoryInfo = this.GetRepositoryInfo();

            // A null or blank provider name leaves credentialsProvider null. For a remote
            // repository, GetNetworkConnection then logs a warning and skips connecting.
            if (repositoryInfo != null && !repositoryInfo.CredentialsProvider.IsNullOrWhiteSpace())
            {
                this.credentialsProvider = credentialsProviderFactory.Create(repositoryInfo.CredentialsProvider);
            }
        }

        #region IOptionPackageRepositoryAccessor

        /// <inheritdoc/>
        public override bool IsLocalRepository
        {
            get
            {
                var repositoryInfo = this.GetRepositoryInfo();

                // A repository missing from the configuration counts as local, so no network
                // connection is attempted for it.
                if (repositoryInfo == null)
                {
                    return true;
                }

                string repositoryPath = repositoryInfo.RepositoryPath;

                return this.repositoryLocationAnalyzer.IsValidLocalRepository(repositoryPath);
            }
        }

        /// <inheritdoc/>
        public override IDirectoryInfo RepositoryPath
        {
            get
            {
                var repositoryInfo = this.GetRepositoryInfo();

                // Null when the name is not configured. Within this class, FullName is read only
                // after IsLocalRepository returned false, which implies the settings exist.
                if (repositoryInfo == null)
                {
                    return null;
                }

                string repositoryPath = repositoryInfo.RepositoryPath;

                return this.directoryInfoFactory.Create(repositoryPath);
            }
        }

        /// <inheritdoc/>
        public override OptionPackageRepositoryType RepositoryType => this.GetRepositoryInfo()?.RepositoryType ?? default(OptionPackageRepositoryType);

        /// <inheritdoc/>
        public override BelneVel.CoreUtil.Network.NetworkConnectResult Connect()
        {
            INetworkConnection networkConnection = this.GetNetworkConnection();

            if (networkConnection != null)
            {
                DebugLogger.WriteInfo("General", $"Repository accessor: Repository named '{this.Name}' will try to connect to '{this.RepositoryPath.FullName}'.");

                return networkConnection.Connect(NetworkConnectionType.UncImpersonation);
            }

            // Reaching here means the repository is local, or the provider or credentials are
            // missing. All of these cases are reported as success; the last two also log warnings.
            return new NetworkConnectResult(NetworkConnectionResult.Success);
        }

        /// <inheritdoc/>
        public override BelneVel.CoreUtil.Network.NetworkDisconnectResult Disconnect()
        {
            // A fresh connection is created from the current path and credentials rather than
            // reusing the one made in Connect.
            INetworkConnection networkConnection = this.GetNetworkConnection();

            if (networkConnection != null)
            {
                return networkConnection.Disconnect(true);
            }

            return new NetworkDisconnectResult(NetworkDisconnectResultCode.Success);
        }

        #endregion IOptionPackageRepositoryAccessor

        [CanBeNull]
        private INetworkConnection GetNetworkConnection()
        {
            // Checked first, so a local repository never queries the credentials provider.
            if (this.IsLocalRepository)
            {
                DebugLogger.WriteInfo("General", $"Repository accessor: Repository named '{this.Name}' has local repository so no connection attempt will be made.");

                return null;
            }

            if (this.credentialsProvider == null)
            {
                DebugLogger.WriteWarning("General", "Repository accessor: External repository has been specified but no credentials provider has been set.");

                return null;
            }

            // Credentials are requested on each call. A null result means none are available, and
            // no connection is built.
            var credentials = this.credentialsProvider.GetCredentials();

            if (credentials != null)
            {
                return this.networkConnectionFactory.Create(this.RepositoryPath.FullName, credentials);
            }

            DebugLogger.WriteWarning("General", "Repository accessor: External repository has been specified but no credentials found in Windows Credential Management.");

            return null;
        }

        private OptionPackageRepositoryInfo GetRepositoryInfo()
        {
            var repositories = this.profileSwitchConfigurationAccessor.GetConfiguration().Repositories;

            // Uses an exact name comparison. With duplicate names the first entry wins, and null
            // is returned when none matches.
            return repositories.FirstOrDefault(x => x.RepositoryName == this.Name);
        }
    }
}
