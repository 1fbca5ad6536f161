namespace BelneVel.Update.Core.Credentials
{
    /// <summary>
    /// Names of the authentication types a download credential carries.
    /// </summary>
    public static class AuthenticationTypes
    {
        /// <summary>
        /// User name and password sent as HTTP basic authentication.
        /// </summary>
        public const string BasicAuthentication = "Basic";

        /// <summary>
        /// A bearer token.
        /// </summary>
        public const string Token = "Bearer";
    }
}
