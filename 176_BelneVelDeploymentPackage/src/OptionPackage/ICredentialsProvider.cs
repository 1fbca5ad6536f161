using System.Net;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Provides functionality to load and save credentials.
    /// </summary>
    public interface ICredentialsProvider
    {
        /// <summary>
        /// Gets the name of the <see cref="ICredentialsProvider"/>.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the credentials as <see cref="NetworkCredential"/>.
        /// </summary>
        ICredentials GetCredentials();

        /// <summary>
        /// Saves the credentials to the implemented storage.
        /// </summary>
        /// <param name="userName">Name of the user who needs credentials.</param>
        /// <param name="passWord">Password of the user.</param>
        bool SaveCredentials([NotNull] string userName, [NotNull] string passWord);

        /// <summary>
        /// Removes the credentials from the implemented storage.
        /// </summary>
        bool RemoveCredentials();
    }
}
