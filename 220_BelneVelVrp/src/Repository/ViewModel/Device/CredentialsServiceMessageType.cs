/*
 * Credentials-service message kinds, numbered implicitly from 0 for BASE to 4 for
 * CREDENTIALS_UNAVAILABLE.
 */
namespace BelneVel.Vrp.Repository.ViewModel.Device
{
    public enum CredentialsServiceMessageType
    {
        WINDOWS_SERVICE_MSG_BASE = 0,
        WINDOWS_SERVICE_MSG_WELCOME,
        WINDOWS_SERVICE_MSG_QUIT,
        WINDOWS_SERVICE_MSG_CREDENTIALS,
        WINDOWS_SERVICE_MSG_CREDENTIALS_UNAVAILABLE
    }
}
