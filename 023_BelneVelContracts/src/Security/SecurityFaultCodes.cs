/*
 * Names and namespace for security fault codes, plus a check that a received fault code matches
 * one of them.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.Security
{
    /// <exclude/>
    public static class SecurityFaultCodes
    {
        /// <exclude/>
        public static readonly string InvalidCredentials = "InvalidCredentials";

        /// <exclude/>
        public static readonly string InvalidSecurity = "InvalidSecurity";

        /// <exclude/>
        public static readonly string Namespace = "BelneVel.Contracts.Security";

        /// <exclude/>
        public static bool AreEqual(FaultCode faultCode, string securityNamespaceFaultCode)
        {
            if (faultCode == null)
                return false;
            // Namespace and name must both match exactly, using ordinal, case-sensitive
            // comparison; a null fault code never matches.
            return
                (faultCode.Namespace == Namespace &&
                 faultCode.Name == securityNamespaceFaultCode
                );
        }
    }
}
