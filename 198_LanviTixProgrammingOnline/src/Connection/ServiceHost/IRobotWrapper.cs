using System.Collections.Generic;
using TelveVo.Create3D;
using Matrix = TelveVo.Create3D.Matrix;
using Vector3 = TelveVo.Create3D.Vector3;

namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    /// <summary>Provides access to the 3D robot.</summary>
    public interface IRobotWrapper
    {
        /// <summary>
        /// Gets the simulation component that holds the robot being driven.
        /// </summary>
        ISimComponent Component { get; }

        /// <summary>
        /// Gets the last stored flange position, set through SetPreviousPosition; null means no
        /// position has been stored yet.
        /// </summary>
        Vector3? PreviousPosition { get; }

        /// <summary>
        /// Gets the program.
        /// </summary>
        /// <value>
        /// The program.
        /// </value>
        IProgram Program { get; }

        /// <summary>Gets a valid robot controller.</summary>
        /// <value>The robot controller.</value>
        IRobotController RobotController { get; }

        /// <summary>
        /// Gets the current position of the robot's flange.
        /// </summary>
        /// <returns>The position of the robot's flange.</returns>
        Vector3? GetCurrentFlangePosition();

        /// <summary>
        /// Gets the current flange transformation.
        /// </summary>
        /// <returns>The current flange transformation.</returns>
        Matrix GetFlangeTransformationInWorld();

        /// <summary>
        /// Gets the robot axis values.
        /// </summary>
        /// <returns>An array of double.</returns>
        IEnumerable<double> GetJoints();

        /// <summary>Sets the joint rotations of the mechanism.</summary>
        /// <param name="e1">the positions of the external axes.</param>
        /// <param name="e2">External axis two.</param>
        /// <param name="e3">External axis three.</param>
        /// <param name="e4">External axis four.</param>
        /// <param name="e5">External axis five.</param>
        /// <param name="e6">External axis six.</param>
        void SetExternalJointPositions(double? e1, double? e2, double? e3, double? e4, double? e5, double? e6);

        /// <summary>Sets the joint rotations of the mechanism.</summary>
        /// <param name="a1">the positions of the internal axes.</param>
        /// <param name="a2">Axis two.</param>
        /// <param name="a3">Axis three.</param>
        /// <param name="a4">Axis four.</param>
        /// <param name="a5">Axis five.</param>
        /// <param name="a6">Axis six.</param>
        void SetJointPositions(double? a1, double? a2, double? a3, double? a4, double? a5, double? a6);

        /// <summary>Sets the previous position.</summary>
        /// <param name="previousPosition">The previous position.</param>
        void SetPreviousPosition(Vector3 previousPosition);
    }
}
