using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for deleting a geometric frame.
    /// </summary>
    public interface IDeleteGeometricFrameCommand : ICommand
    {
        /// <summary>
        /// Executes the specified geometric frame.
        /// </summary>
        /// <param name="geometricFrame">The geometric frame.</param>
        /// <param name="deleteFrameReferences">Set this to true if all existing FrameReference should be deleted to prevent dirty data</param>
        void Execute(IGeometricFrame geometricFrame, bool deleteFrameReferences);
    }
}
