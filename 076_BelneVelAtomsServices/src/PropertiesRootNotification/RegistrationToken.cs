/*
 * Carries the converted registry key and the callback reference that Register returns, so
 * Unregister can find the entry again.
 */
namespace BelneVel.AtomsServices.PropertiesRootNotification
{
    public class RegistrationToken
    {
        public RegistrationToken(string path, DelegateReference reference)
        {
            this.Path = path;
            this.Reference = reference;
        }

        public string Path { get; private set; }

        public DelegateReference Reference { get; private set; }
    }
}
