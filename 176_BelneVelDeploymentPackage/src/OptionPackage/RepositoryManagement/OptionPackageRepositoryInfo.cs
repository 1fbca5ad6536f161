namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// A repository option packages are taken from.
    /// </summary>
    public class OptionPackageRepositoryInfo
    {
        public string RepositoryName { get; set; }

        public string RepositoryPath { get; set; }

        public OptionPackageRepositoryType RepositoryType { get; set; }

        /// <summary>
        /// The name of the credentials provider that gives the credentials for the repository (empty for none).
        /// </summary>
        public string CredentialsProvider { get; set; }
    }
}
