/*
 * Chooses the command setter that fits a given blob.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces
{
    public interface ICommandSetterFactory
    {
        ICommandSetter GetCommandSetter(BlobBase blob);
    }
}
