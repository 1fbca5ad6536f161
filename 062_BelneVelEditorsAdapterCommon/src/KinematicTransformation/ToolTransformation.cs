/*
 * Moves a cartesian position by a transformation frame applied on the right of the position's
 * pose, so the offset follows the position's own axes. Only the six pose values change, while
 * Status, Turn and the E axes are copied. CanTransform always enables the move with a warning.
 */
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    public class ToolTransformation : IPositionTransformation
    {
        #region IPositionTransformation Members

        /// <summary>
        /// Transforms the original position by the given transformation frame.
        /// </summary>
        public CartesianPosition Transform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            // P · T gives P.pos + P.R·T.pos. Example: a position at X 100, A 90 jogged by X 10
            // ends at X 100, Y 10, because the jog follows the position's turned X axis.
            var resultFrame = originalPosition.Frame * transformationFrame;

            // Status and Turn are copied from the input, not adjusted to the new pose.
            return new CartesianPosition { X = resultFrame.X, Y = resultFrame.Y, Z = resultFrame.Z, A = resultFrame.A, B = resultFrame.B, C = resultFrame.C, Status = originalPosition.Status, Turn = originalPosition.Turn, E1 = originalPosition.E1, E2 = originalPosition.E2, E3 = originalPosition.E3, E4 = originalPosition.E4, E5 = originalPosition.E5, E6 = originalPosition.E6 };
        }

        /// <summary>
        /// Determines whether this instance can transform the specified original.
        /// </summary>
        public ExecutionInstruction CanTransform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            // Unconditional: no argument is inspected, and tool and base frames are unused.
            return new ExecutionInstruction(ExecutionFlags.EnabledAndActive)
                   {
                       Warning = Resources.TransformationWithoutStatusAndTurnCorrection
                   };
        }

        #endregion
    }
}
