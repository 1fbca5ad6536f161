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

        public ICredentialsProvider CredentialsProvider { get; set; }
    }
}
