/*
 * Turns synchronization of a movement on, using a sync configuration, or turns it off. Both
 * operations receive the blob and a movement base.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces
{
    public interface IMovementSynchronizer
    {
        void SynchronizeMovement(BlobBase movementBlob, SyncConfiguration syncConfiguration, MovementBase moveBase);
        void UnsynchronizeMovement(BlobBase movementBlob, MovementBase moveBase);
    }
}
