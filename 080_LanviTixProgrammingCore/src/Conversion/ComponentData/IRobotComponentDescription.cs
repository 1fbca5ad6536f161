using LanviTix.ProgrammingCore.RoboTeam;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Represents a description of a robot component that is related to an
    /// IProgramConversionContext.
    /// </summary>
    public interface IRobotComponentDescription : IComponentDescription
    {
        /// <summary>
        /// Gets the robot controller.
        /// </summary>
        IRobotController RobotController { get; }

        /// <summary>
        /// Gets the roboter positioner; otherwise null.
        /// </summary>
        IRobotPositionerComponentDescription RobotPositioner { get; }

        /// <summary>
        /// Gets all workpiece positioners if any.
        /// </summary>
        IReadOnlyList<IWorkpiecePositionerComponentDescription> WorkpiecePositioners { get; }

        /// <summary>
        /// Gets all external kinematics if any.
        /// </summary>
        IReadOnlyList<IComponentDescription> AllExternalKinematics { get; }

        /// <summary>
        /// Get all available conveyors if any.
        /// </summary>
        IReadOnlyList<IComponentDescription> Conveyors { get; }

        /// <summary>
        /// Gets all other components that are connected with this robot.
        /// </summary>
        IReadOnlyList<IComponentDescription> OtherConnectedComponents { get; }

        /// <summary>
        /// Gets the <see cref="IRoboTeam"/>; otherwise null.
        /// </summary>
        IRoboTeam RoboTeam { get; }

        /// <summary>
        /// Gets all descriptions of a component. If it is mounted at a robot only one description
        /// will be returned. Multiple descriptions are only returned for workpiece postionable components.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>Unique description in almost all cases. Multiple descriptions only for workpiece postionable
        /// components.</returns>
        IEnumerable<IComponentDescription> GetComponentDescriptions(ISimComponent component);

        /// <summary>
        /// Gets a component by its flange node.
        /// </summary>
        /// <param name="flangeNode">The flange node.</param>
        /// <returns>The component.</returns>
        IComponentDescription GetComponentByFlangeNode(ISimNode flangeNode);

        /// <summary>
        /// Gets a desription by its KSS_Mech_Type and its name.
        /// Used during importing .src files only.
        /// </summary>
        /// <param name="kssMechType">The KSS_Mech_Type.</param>
        /// <param name="name">The name.</param>
        /// <returns>The first component description found; otherwise <c>null</c>.</returns>
        IComponentDescription GetComponentByKssMechType(string kssMechType, string name);
    }
}
