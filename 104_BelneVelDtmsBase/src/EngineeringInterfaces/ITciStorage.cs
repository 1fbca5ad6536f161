/*
 * Holds TCI data as byte arrays keyed by Guid, with a method to signal a change.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    public interface ITciStorage
    {
        Dictionary<Guid, byte[]> TciData { get; set; }

        void TciDataChanged();
    }
}
