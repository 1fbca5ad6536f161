using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.FileModel.NGAxis;
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    /// <summary>
    /// KinematicNode container
    /// </summary>
    public interface IKinematicNodeWrapper
    {
        /// <summary>
        /// Numerical identification in the drive channel scope, starting with 1
        /// </summary>
        int AxisId { get; set; }

        /// <summary>
        /// Axis index in the scope of all drive channels
        /// </summary>
        int AxisIndex { get; set; }

        /// <summary>
        /// Axis index in the global axis sequence (global across all drive channels)
        /// </summary>
        int InternalAxisIndex { get; set; }

        /// <summary>
        /// Gets the KinematicNode
        /// </summary>
        IKinematicNode KinematicNode { get; }

        /// <summary>
        /// Gets the KinematicMachine
        /// </summary>
        IKinematicMachine KinematicMachine { get; }

        /// <summary>
        /// Gets or sets the MadaParameterProvider
        /// </summary>
        IMadaParameterProvider MadaParameterProvider { get; set; }

        /// <summary>
        /// Gets or sets the parent drive channel.
        /// </summary>
        DriveChannel ParentDriveChannel { get; set; }

        /// <summary>
        /// Gets or sets the list of linked motors. E.g motor, brake, supplies.
        /// </summary>
        List<AxisToolMotor> AttachedMotors { get; set; }
    }
}
