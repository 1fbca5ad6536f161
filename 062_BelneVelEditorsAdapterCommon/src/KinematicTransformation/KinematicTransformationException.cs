using System;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    /// <summary>
    /// Represent a kinematic transformation exception.
    /// </summary>
    public class KinematicTransformationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicTransformationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
		public KinematicTransformationException(string message) : base(message) { }
    }
}
