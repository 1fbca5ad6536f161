namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  /// <summary>
  /// Contains feature specific constants
  /// </summary>
  public static class FeatureConstants
  {
    /// <summary>
    /// Hresult value for an <see cref="System.IO.IOException"/> with an inner <see cref="System.UnauthorizedAccessException"/>
    /// </summary>
    public static readonly int AccessDeniedIoExceptionHResultValue = -2147023570;

    /// <summary>
    /// Syritia command for the option profile activation
    /// </summary>
    public static readonly string ActivateProfileSyritiaCommandName = "BrisaLio.ActivateOptionProfile";

    /// <summary>
    /// Constant name for the dynamic option profile created because of an unknown package destination directory.
    /// </summary>
    public static readonly string DynamicProfileName = "Dynamic";

    /// <summary>
    /// Name of the
    /// <see cref="BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OnDemandOptionPackageRepositoryAccessor"/>
    /// credential provider.
    /// </summary>
    public static readonly string OnDemandRepositoryCredentialProvider = "OnDemandProfileCreationCredentials";

    /// <summary>
    /// Prefix used for extracted option package temp folders.
    /// </summary>
    public static readonly string TempFolderPrefixForExternalPackages = "packages";
  }
}
