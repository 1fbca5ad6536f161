/*
 * Read-only facts about the current inline form: which spline or synchronizable case applies, its
 * movement base and the name of its softkey bar.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.Common.Technology.AbstractionLayer.Interfaces
{
    public interface IIlfInformationFacade
    {
        bool IsSplineBlock { get; }
        bool IsPtpSplineBlock { get; }
        bool IsSplineMovementProvider { get; }
        bool IsSynchronizableForSyncButton { get; }
        bool IsSynchronizable { get; }
        MovementBase MovementBase { get; }
        string SoftkeyBarName { get; }
    }
}
