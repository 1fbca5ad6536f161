namespace BelneVel.CoreUtil.CredentialsManagement
{
    using System.Net;

    /// <summary>
    /// Supplies the credentials to try before the user is asked; null when there are none.
    /// </summary>
    public interface IDefaultCredentialProvider
    {
        NetworkCredential GetNetworkCredentials();
    }
}
