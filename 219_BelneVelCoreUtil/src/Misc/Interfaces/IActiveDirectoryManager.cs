/*
 * Declares lookups of a user name and domain names, and a check of two domains.
 */
namespace BelneVel.CoreUtil.Misc.Interfaces
{
    public interface IActiveDirectoryManager
    {
        string GetUserName();

        string GetUserDomainName();

        string GetDomainName();

        bool IsValidDomain(string userDomainName, string domainName);
    }
}
