/*
 * Checks named access rights and raises RightsChanged so callers can check again.
 */
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface IUserAccess
    {
        bool HasRights(string accessRight);

        event EventHandler RightsChanged;
    }
}
