/*
 * Kinds of stored credential; Generic is the only member and the default value.
 */
namespace BelneVel.CoreUtil.CredentialsManagement
{
    public enum CredentialType
    {
        Generic
    }
}
