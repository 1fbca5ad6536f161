namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides information about how versions should be matched.
    /// </summary>
    public enum OnDemandOptionPackageUpdateStrategy
    {
        /// <summary>
        /// The exact version.
        /// </summary>
        ExactVersion,

        /// <summary>
        /// The latest version.
        /// </summary>
        LatestVersion,
        Static = ExactVersion,
        Dynamic = LatestVersion,
        UseLatestVersion = LatestVersion,
        First,
        SelectedGreater,
        OnlyInform,
        CreateRepositoryInProfilesAfterRestart
    }
}
