/*
 * Wraps an injection manager with typed queries about a movement: whether synchronization or sync
 * changes are denied, which softkey bar to use, and sync mark overrides, including for spline
 * movement blobs.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.Common.Technology.RoboTeam.Interfaces
{
    public interface IInjectionFacade
    {
        IInjectionManager InjectionManager { get; }
        bool GetDenySynchronization(MovementBase movementBase);
        string GetSoftkeyBarName(MovementBase movementBase);
        string GetSyncMarkForSplMovement(BlobBase movementBlob);
        bool IsSyncChangeDenied(MovementBase movementBase);
        string GetSyncMarkOverride(MovementBase movementBase);
    }
}
