/*
 * Forwards every rights query, the rights-change event and disposal to the implementation passed
 * to the constructor. All members are virtual, so a test or subclass can replace single calls.
 */
using System;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Wrapper inline form providers use to check the user's rights.
    /// </summary>
    public class UserAccessProvider
    {
        private readonly IUserAccessProviderTechHandler2 implementation;

        public UserAccessProvider(IUserAccessProviderTechHandler2 userAccess)
        {
            this.implementation = userAccess;
        }

        /// <summary>
        /// Subscriptions go straight to the implementation's event, so handlers see whatever sender
        /// and arguments the implementation passes.
        /// </summary>
        public virtual event EventHandler RightsChanged
        {
            add { this.implementation.RightsChanged += value; }
            remove { this.implementation.RightsChanged -= value; }
        }

        public virtual bool HasRights(string accessRight)
        {
            return this.implementation.HasRights(accessRight);
        }

        public virtual void Dispose()
        {
            this.implementation.Dispose();
        }
    }
}
