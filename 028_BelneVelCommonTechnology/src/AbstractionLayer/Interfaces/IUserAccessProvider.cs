/*
 * Checks fixed user levels and named rights. RightsChanged tells subscribers that earlier answers
 * may no longer hold.
 */
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.Interfaces
{
    public interface IUserAccessProvider
    {
        bool HasAdministratorRights();
        bool HasExpertRights();
        bool HasRights(string accessRight);
        bool HasSafetyMaintenanceRights();
        bool HasUserRights();

        event EventHandler RightsChanged;
    }
}
