/*
 * Immutable holder of a user name and password for one base URL, handed out through ICredential;
 * every value comes from the constructor.
 */
namespace BelneVel.Update.Core.Credentials
{
    /// <summary>
    /// A download credential for the packages below one base URL.
    /// </summary>
    public class Credential : ICredential
    {
        public Credential(string authenticationType, string baseUrl, string userName, string password)
        {
            AuthenticationType = authenticationType;
            BaseUrl = baseUrl;
            UserName = userName;
            Password = password;
        }

        public string AuthenticationType { get; }

        public string BaseUrl { get; }

        public string UserName { get; }

        public string Password { get; }

        /// <summary>
        /// Always null; this credential carries no token.
        /// </summary>
        public string Token => null;
    }
}
