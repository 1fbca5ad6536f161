/*
 * Creates on-demand option package repository accessors by name. The six collaborators are
 * null-checked once in the constructor and then passed unchanged into every
 * OnDemandOptionPackageRepositoryAccessor built by CreateRepository. The factory keeps no state
 * besides these references, so accessors created from it share the same dependency instances. Only
 * the repository name differs from one call to the next.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  using System;

  using JetBrains.Annotations;

  using BelneVel.CoreUtil.IO;
  using BelneVel.CoreUtil.Network.NetworkConnection;
  using BelneVel.DeploymentPackage.OptionPackage;
  using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

  /// <inheritdoc />
  public class OnDemandOptionPackageRepositoryFactory : IOnDemandOptionPackageRepositoryFactory
  {
    private readonly IDirectoryInfoFactory directoryInfoFactory;

    private readonly INetworkConnectionFactory networkConnectionFactory;

    private readonly ICredentialsProviderFactory credentialsProviderFactory;

    /// <summary>
    /// The general repository accessor is handed on to each on-demand accessor along with the other
    /// dependencies.
    /// </summary>
    private readonly IOptionPackageRepositoryAccessor optionPackageRepositoryAccessor;

    private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;

    private readonly IRepositoryLocationAnalyzer repositoryLocationAnalyzer;

    /// <summary>
    /// Initializes a new instance of the <see cref="OnDemandOptionPackageRepositoryFactory"/> class.
    /// </summary>
    /// <param name="profileSwitchConfigurationAccessor">The profile switch configuration accessor.</param>
    /// <param name="optionPackageRepositoryAccessor">The option package repository accessor.</param>
    /// <param name="directoryInfoFactory">The directory information factory.</param>
    /// <param name="networkConnectionFactory">The network connection factory.</param>
    /// <param name="repositoryLocationAnalyzer">The repository location analyzer.</param>
    /// <param name="credentialsProviderFactory">The credentials provider factory.</param>
    public OnDemandOptionPackageRepositoryFactory(
      [NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor,
      [NotNull] IOptionPackageRepositoryAccessor optionPackageRepositoryAccessor,
      [NotNull] IDirectoryInfoFactory directoryInfoFactory,
      [NotNull] INetworkConnectionFactory networkConnectionFactory,
      [NotNull] IRepositoryLocationAnalyzer repositoryLocationAnalyzer,
      [NotNull] ICredentialsProviderFactory credentialsProviderFactory)
    {
      // Each dependency is checked in turn, and the ArgumentNullException names the parameter.
      // When several are null, the first one checked in this order is the one reported.
      this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor ??
                                                throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));

      this.optionPackageRepositoryAccessor = optionPackageRepositoryAccessor ??
                                             throw new ArgumentNullException(nameof(optionPackageRepositoryAccessor));

      this.directoryInfoFactory = directoryInfoFactory ?? throw new ArgumentNullException(nameof(directoryInfoFactory));

      this.networkConnectionFactory =
        networkConnectionFactory ?? throw new ArgumentNullException(nameof(networkConnectionFactory));
      this.repositoryLocationAnalyzer = repositoryLocationAnalyzer ?? throw new ArgumentNullException(nameof(repositoryLocationAnalyzer));
      this.credentialsProviderFactory = credentialsProviderFactory ?? throw new ArgumentNullException(nameof(credentialsProviderFactory));
    }

    /// <inheritdoc />
    public IOnDemandOptionPackageRepositoryAccessor CreateRepository(string repositoryName)
    {
      // Null, empty or whitespace-only names such as "   " throw an ArgumentException before any
      // accessor is built.
      if (string.IsNullOrWhiteSpace(repositoryName)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(repositoryName));

      // There is no caching: two calls with the same name return two separate accessors. Both use
      // the same shared dependencies, with the name passed first and the collaborators after it in
      // a fixed order.
      return new OnDemandOptionPackageRepositoryAccessor(
        repositoryName,
        this.profileSwitchConfigurationAccessor,
        this.repositoryLocationAnalyzer,
        this.directoryInfoFactory,
        this.networkConnectionFactory,
        this.credentialsProviderFactory,
        this.optionPackageRepositoryAccessor);
    }
  }
}
