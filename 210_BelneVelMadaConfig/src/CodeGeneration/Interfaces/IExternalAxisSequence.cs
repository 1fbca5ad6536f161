using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    /// <summary>
    /// The external axes in their global order, across all drive channels.
    /// </summary>
    public interface IExternalAxisSequence : IList<IKinematicNodeWrapper>
    {
        /// <summary>
        /// Rename joints
        /// </summary>
        void RenameJoints();

        /// <summary>
        /// Check Kinematic according to coupled joint
        /// </summary>
        /// <param name="node">Kinematic Node</param>
        /// <returns>true is true</returns>
        bool IsNodeCoupled(IKinematicNodeWrapper node);
    }
}
