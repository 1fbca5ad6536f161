/*
 * Answers access-right queries by passing either a fixed right key or a key from the caller to the
 * injected authorization service, always with null as the second argument. The constructor
 * subscribes to the service's RightsChanged event. This wrapper raises its own RightsChanged with
 * the original sender and arguments, so its subscribers see every change the service reports.
 */
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using System;
using Syritia.Components;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class AccessRightsWrapper : IUserAccessProvider
    {
        private const string AdministratorAccessRightKey = "UM30";

        private const string ExpertAccessRightKey = "UM20";

        private const string SafetyMaintenanceAccessRightKey = "UM29";

        private const string UserAccessRightKey = "UM05";

        private readonly IAuthorizationService userAccessProvider;

        public AccessRightsWrapper(IAuthorizationService userAccessProvider)
        {
            this.userAccessProvider = userAccessProvider;
            // This class never detaches the handler, so the service keeps a reference to the
            // wrapper for as long as the service lives.
            this.userAccessProvider.RightsChanged += this.OnRightsChanged;
        }

        public event EventHandler RightsChanged;

        public bool HasAdministratorRights()
        {
            return userAccessProvider.HasRight(AdministratorAccessRightKey, null);
        }

        public bool HasExpertRights()
        {
            return userAccessProvider.HasRight(ExpertAccessRightKey, null);
        }

        public bool HasRights(string accessRight)
        {
            return this.userAccessProvider.HasRight(accessRight, null);
        }

        public bool HasSafetyMaintenanceRights()
        {
            return userAccessProvider.HasRight(SafetyMaintenanceAccessRightKey, null);
        }

        public bool HasUserRights()
        {
            return userAccessProvider.HasRight(UserAccessRightKey, null);
        }

        private void OnRightsChanged(object sender, System.EventArgs e)
        {
            // Returns early when nobody has subscribed, because invoking a null delegate would
            // throw NullReferenceException.
            if (this.RightsChanged == null)
            {
                return;
            }

            this.RightsChanged(sender, e);
        }
    }
}
