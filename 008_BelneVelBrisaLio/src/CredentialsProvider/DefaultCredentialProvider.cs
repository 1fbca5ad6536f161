namespace BelneVel.BrisaLio.CredentialsProvider
{
    using System.Net;
    using BelneVel.CoreUtil.CredentialsManagement;

    /// <summary>
    /// The credentials tried on a controller before the user is asked: there are none, so the user is asked.
    /// </summary>
    public class DefaultCredentialProvider : IDefaultCredentialProvider
    {
        /// <inheritdoc />
        public NetworkCredential GetNetworkCredentials()
        {
            return null;
        }
    }
}
