/*
 * Applies a jog in world coordinates to a position stored relative to a base frame. It computes
 * B⁻¹·T·(B·P): the base lifts the position into world, the transformation frame acts there, and
 * the inverted base maps the result back. Without a base frame, Transform returns the input
 * unchanged and CanTransform reports an error with the None flag. Status, Turn and the E axes are
 * copied unchanged.
 */
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    public class WorldTransformation : IPositionTransformation
    {
    	/// <summary>
    	/// Transforms the original position by the given transformation frame.
    	/// </summary>
        public CartesianPosition Transform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
			// Matches CanTransform, which reports this case as not executable.
			if (baseFrame == null)
			{
				return originalPosition;
			}

			// The base frame times the position gives the position in world coordinates.
			var resultFrame = baseFrame*originalPosition.Frame;
        	// The jog is applied on the left, so it moves along world axes.
        	var jogFrame = transformationFrame*resultFrame;
        	// Maps the result back into base coordinates. Example: base A 90, position at the base
        	// origin, jog X 10 gives X 0, Y -10, A 0, because world X lies along the base's -Y.
        	var jogResult = baseFrame.Invert()*jogFrame;

            return new CartesianPosition
                   {
                       X = jogResult.X,
                       Y = jogResult.Y,
                       Z = jogResult.Z,
                       A = jogResult.A,
                       B = jogResult.B,
                       C = jogResult.C,
                       Status = originalPosition.Status,
                       Turn = originalPosition.Turn,
                       E1 = originalPosition.E1,
                       E2 = originalPosition.E2,
                       E3 = originalPosition.E3,
                       E4 = originalPosition.E4,
                       E5 = originalPosition.E5,
                       E6 = originalPosition.E6
                   };
        }

    	/// <summary>
		/// Determines whether this instance can transform the specified original.
    	/// </summary>
        public ExecutionInstruction CanTransform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            // Only the base frame is checked; the tool frame is unused.
            if (baseFrame == null)
            {
                return new ExecutionInstruction(ExecutionFlags.None)
                       {
                           Error = Resources.WorldTransformationRequiresBase
                       };
            }

            // Like the other transformations, it warns that Status and Turn are not corrected.
            return new ExecutionInstruction(ExecutionFlags.EnabledAndActive)
                   {
                       Warning = Resources.TransformationWithoutStatusAndTurnCorrection
                   };
        }
    }
}
