namespace BelneVel.BrisaLio.CredentialsProvider
{
    using System.Configuration;
    using System.Net;
    using BelneVel.CoreUtil.CredentialsManagement;

    /// <summary>
    /// The credentials tried on a controller before the user is asked: the user name and password
    /// in the program's appSettings "DefaultControllerUserName" and "DefaultControllerPassword".
    /// Without a user name there are none.
    /// </summary>
    public class DefaultCredentialProvider : IDefaultCredentialProvider
    {
        /// <summary>
        /// The appSettings key of the user name.
        /// </summary>
        public const string UserNameSetting = "DefaultControllerUserName";

        /// <summary>
        /// The appSettings key of the password.
        /// </summary>
        public const string PasswordSetting = "DefaultControllerPassword";

        /// <inheritdoc />
        public NetworkCredential GetNetworkCredentials()
        {
            var userName = ConfigurationManager.AppSettings[UserNameSetting];
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }

            return new NetworkCredential(userName, ConfigurationManager.AppSettings[PasswordSetting] ?? string.Empty);
        }
    }
}
