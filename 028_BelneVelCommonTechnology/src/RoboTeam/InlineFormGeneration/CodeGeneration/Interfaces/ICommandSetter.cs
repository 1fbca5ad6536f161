/*
 * Writes or removes the synchronization command of a blob. SetCommand applies a sync configuration
 * and RemoveCommand takes the command away; both are given the blob and a movement base.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces
{
    public interface ICommandSetter
    {
        void RemoveCommand(BlobBase movement, MovementBase moveBase);
        void SetCommand(BlobBase movement, SyncConfiguration synchronizeConfiguration, MovementBase moveBase);
    }
}
