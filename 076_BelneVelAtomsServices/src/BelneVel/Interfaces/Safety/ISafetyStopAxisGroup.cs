/*
 * Numbered group of stop-axis slots owned by an axis-data parent. HasFreeSlots, IsAxisAssigned and
 * IsUsed let callers query the group, and AssignAxis and UnAssignAxis add or remove an axis.
 */
using System.Collections.Generic;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyStopAxisGroup
    {
        IList<ISafetyStopAxis> Axes { get; }
        int GroupNumber { get; }
        ISafetyAxisData Parent { get; }

        void AssignAxis(ISafetyAxis axis);
        bool HasFreeSlots();
        bool IsAxisAssigned(ISafetyAxis axis);
        bool IsUsed();
        void UnAssignAxis(ISafetyAxis axis);
    }
}
