/*
 * Adapts a TechHandler2 UserAccessProvider to IUserAccess, forwarding rights checks, the
 * RightsChanged event and disposal to it.
 */
using System;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    internal class UserAccessWrapper : IUserAccess
    {
        private readonly UserAccessProvider accessProvider;

        public UserAccessWrapper(UserAccessProvider accessProvider)
        {
            this.accessProvider = accessProvider;
        }

        public event EventHandler RightsChanged
        {
            add
            {
                accessProvider.RightsChanged += value;
            }
            remove
            {
                accessProvider.RightsChanged -= value;
            }
        }

        public bool HasRights(string accessRight)
        {
            // A null provider gives false here, but subscribing to RightsChanged or calling
            // Dispose still uses it.
            return accessProvider != null && accessProvider.HasRights(accessRight);
        }

        internal virtual void Dispose()
        {
            accessProvider.Dispose();
        }
    }
}
