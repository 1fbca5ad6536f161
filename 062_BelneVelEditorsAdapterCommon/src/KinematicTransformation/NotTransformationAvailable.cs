/*
 * A placeholder description whose transformation leaves a position unchanged and reports that it
 * cannot run. One static instance is shared, exposed publicly through Transformation and
 * internally through DefaultTransformation. Its display name and warning use the same resource
 * text.
 */
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    public class NotTransformationAvailable : ITransformationDescription
    {
        private class NonTransformation : IPositionTransformation
        {
            #region IPositionTransformation Members

            /// <summary>
            /// Returns a copy of the input struct, so Status, Turn and the E axes are all kept.
            /// </summary>
            public CartesianPosition Transform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
            {
                return originalPosition;
            }

            public ExecutionInstruction CanTransform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
            {
                // The None flag together with a warning, not an error, marks the move as not
                // executable.
                return new ExecutionInstruction(ExecutionFlags.None)
                       {
                           Warning = Resources.NoTransformationAvailable
                       };
            }

            #endregion
        }

        /// <summary>
        /// Has no state, so a single shared instance serves every caller.
        /// </summary>
        private static readonly NonTransformation Trafo = new NonTransformation();

        public string DisplayName
        {
            get { return Resources.NoTransformationAvailable; }
        }

        public IPositionTransformation Transformation
        {
			get { return Trafo; }
        }

        internal static IPositionTransformation DefaultTransformation
        {
            get { return Trafo; }
        }
    }
}
