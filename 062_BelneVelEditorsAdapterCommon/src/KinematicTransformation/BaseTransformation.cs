/*
 * Moves a cartesian position by a transformation frame applied on the left of the position's pose,
 * so the offset acts along the axes the position is expressed in, not along its own tool axes.
 * Only X, Y, Z, A, B and C are recomputed; Status, Turn and E1 to E6 are carried over.
 * CanTransform always enables the move and attaches a warning.
 */
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    public class BaseTransformation : IPositionTransformation
    {
        #region IPositionTransformation Members

        /// <summary>
        /// Transforms the original position by the given transformation frame.
        /// </summary>
        public CartesianPosition Transform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            // Order matters: transformationFrame * P gives T.pos + T.R * P.pos, so a rotation in
            // the transformation also swings the point about the origin; swapping the operands
            // gives the ToolTransformation result.
            var resultFrame = transformationFrame * originalPosition.Frame;

            // Status and Turn are copied, not recomputed for the new pose, which is what the
            // attached warning reports.
            return new CartesianPosition { X = resultFrame.X, Y = resultFrame.Y, Z = resultFrame.Z, A = resultFrame.A, B = resultFrame.B, C = resultFrame.C, Status = originalPosition.Status, Turn = originalPosition.Turn, E1 = originalPosition.E1, E2 = originalPosition.E2, E3 = originalPosition.E3, E4 = originalPosition.E4, E5 = originalPosition.E5, E6 = originalPosition.E6 };
        }


        /// <summary>
        /// Determines whether this instance can transform the specified original.
        /// </summary>
        public ExecutionInstruction CanTransform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            // Does not look at any argument: toolFrame and baseFrame are unused, so the result is
            // the same for every input.
            return new ExecutionInstruction(ExecutionFlags.EnabledAndActive)
                   {
                       Warning = Resources.TransformationWithoutStatusAndTurnCorrection
                   };
        }

        #endregion
    }
}
