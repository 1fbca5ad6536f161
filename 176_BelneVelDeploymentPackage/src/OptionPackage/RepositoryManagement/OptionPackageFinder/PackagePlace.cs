namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder
{
    /// <summary>
    /// Specifies, where to search for option packages
    /// </summary>
    public enum PackagePlace
    {
        /// <summary>
        /// The src\dynamicprofile directory
        /// </summary>
        DynamicProfile,

        /// <summary>
        /// The src\option profiles\... directory
        /// </summary>
        AnotherProfile,

        /// <summary>
        /// A source repository
        /// </summary>
        Repository,
        OtherProfile = AnotherProfile,
        RepositoryOrUsb = Repository
    }
}
