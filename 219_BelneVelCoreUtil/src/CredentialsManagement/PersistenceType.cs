/*
 * Persistence choices for a credential: LocalComputer is 0 and LocalMachine is 1, by position.
 */
namespace BelneVel.CoreUtil.CredentialsManagement
{
    public enum PersistenceType
    {
        LocalComputer,
        LocalMachine
    }
}
