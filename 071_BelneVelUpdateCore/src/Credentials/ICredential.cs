/*
 * One download credential: an authentication type, a base URL, and user name, password or token
 * fields.
 */
namespace BelneVel.Update.Core.Credentials
{
    public interface ICredential
    {
        string AuthenticationType { get; }

        string BaseUrl { get; }

        string UserName { get; }

        string Password { get; }

        string Token { get; }
    }
}
