/*
 * Adjusts and re-expresses robot-cell matrices. One method rotates a matrix by a fixed angle
 * chosen from a tool direction. The other carries a matrix from one frame's coordinates into
 * another's by way of world coordinates. For a null frame it uses the identity matrix mapped
 * through the controller's ToSimWorld.
 */
using System;
using Create3D = TelveVo.Create3D;
using Enums = UX.LanviTix.ProcessLayer.Shared.Enums;
using LanviTix.ProgrammingCore.Conversion;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Extension methods working on <see cref="Create3D.Matrix"/>
    /// </summary>
    public static class MatrixExtensions
    {
        /// <summary>
        /// Rotates a <see cref="Create3D.Matrix"/> according to a given ApproachAxis
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="ApproachAxis"></param>
        public static Create3D.Matrix RotateAccordingToApproachAxis(this Create3D.Matrix transform, Enums.ToolDirection ApproachAxis)
        {
            // Each direction maps to one rotation: ±90° about Y for X, ∓90° about X for Y, and
            // 180° about Y for Z_minus. Z_plus applies no rotation, and any other value throws
            // NotSupportedException.
            switch (ApproachAxis)
            {
                case Enums.ToolDirection.X_plus:
                    transform.RotateAroundY(90.0);
                    break;
                case Enums.ToolDirection.X_minus:
                    transform.RotateAroundY(-90.0);
                    break;
                case Enums.ToolDirection.Y_plus:
                    transform.RotateAroundX(-90.0);
                    break;
                case Enums.ToolDirection.Y_minus:
                    transform.RotateAroundX(90.0);
                    break;
                case Enums.ToolDirection.Z_minus:
                    transform.RotateAroundY(180.0);
                    break;
                case Enums.ToolDirection.Z_plus:
                    break;
                default:
                    throw new NotSupportedException(String.Format(" {0} was not expected in enum {1}", ApproachAxis, nameof(Enums.ToolDirection)));
            }
            return transform;
        }

        /// <summary>
        /// Transforms a given Position Matrix to a base frame
        /// </summary>
        public static Create3D.Matrix Transform(this Create3D.Matrix m, Create3D.IRobotFrame sourceBase, Create3D.IRobotFrame targetBase, Create3D.IRobotController robotController)
        {
            // The frames are compared by reference, so two null frames or the same frame object
            // return m untouched.
            if (sourceBase == targetBase)
                return m;
            // First this maps m into world coordinates: sourceWorld · m.
            Create3D.Matrix targetMatrix = (sourceBase == null ? Create3D.Matrix.Identity.ToSimWorld(robotController) : sourceBase.TransformationInWorld) * m;
            // Then it applies targetWorld⁻¹ to give targetWorld⁻¹ · sourceWorld · m. Example with
            // pure translations: source at (100,0,0) and target at (40,0,0) put the source origin
            // at (60,0,0) in the target frame.
            targetMatrix = ((targetBase == null ? Create3D.Matrix.Identity.ToSimWorld(robotController) : targetBase.TransformationInWorld)).Inverse() * targetMatrix;
            return targetMatrix;
        }
    }
}
