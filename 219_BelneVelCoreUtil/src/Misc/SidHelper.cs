namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Security.Principal;

    public static class SidHelper
    {
        public static string ComputerName => Environment.MachineName;

        /// <summary>
        /// The security identifier of this computer's account, or null where the system has none to give
        /// (outside a Windows domain, or without Windows security).
        /// </summary>
        public static string GetComputerSID()
        {
            try
            {
                return new NTAccount(Environment.MachineName + "$").Translate(typeof(SecurityIdentifier)).Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
