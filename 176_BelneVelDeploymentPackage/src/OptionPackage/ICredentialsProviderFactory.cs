namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Provides functionality to create <see cref="ICredentialsProvider"/>.
    /// </summary>
    public interface ICredentialsProviderFactory
    {
        /// <summary> Creates a credentials provider by name. </summary>
        ICredentialsProvider Create(string credentialsProviderName);
    }
}
