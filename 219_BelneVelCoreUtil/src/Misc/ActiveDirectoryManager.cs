namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Net.NetworkInformation;

    using BelneVel.CoreUtil.Misc.Interfaces;

    /// <summary>
    /// The user's and the computer's domain. No directory service can be reached from here, so no domain is
    /// confirmed as valid.
    /// </summary>
    public class ActiveDirectoryManager : IActiveDirectoryManager
    {
        public string GetUserName()
        {
            return Environment.UserName;
        }

        public string GetUserDomainName()
        {
            return Environment.UserDomainName;
        }

        public string GetDomainName()
        {
            try
            {
                return IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch (NetworkInformationException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only the directory service could confirm that the user and the computer belong to a valid domain;
        /// without it the answer is no.
        /// </summary>
        public bool IsValidDomain(string userDomainName, string domainName)
        {
            return false;
        }
    }
}
