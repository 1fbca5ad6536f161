/*
 * Chooses the movement synchronizer that fits a given blob, much as ICommandSetterFactory does for
 * setters.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces
{
    public interface ISynchronizerFactory
    {
        IMovementSynchronizer GetSynchronizer(BlobBase blob);
    }
}
