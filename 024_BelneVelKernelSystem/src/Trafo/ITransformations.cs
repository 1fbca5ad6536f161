using BelneVel.KernelSystem.Math;

namespace BelneVel.KernelSystem.Trafo
{
    /// <summary>
    /// Result of a forward transformation.
    /// </summary>
    public interface IForwardResult
    {
        /// <summary>
        /// Gets the status value of the forward transformation.
        /// </summary>
        int Status
        {
            // Only a getter is declared, so consumers cannot change the status returned by a
            // forward transformation.
            get;
        }

        /// <summary>
        /// Gets the position value of the forward transformation.
        /// </summary>
        IFrame Position
        {
            // Read-only as well; the frame is expressed in the base frame that was passed to
            // TransformForward.
            get;
        }
    }

    /// <summary>
    /// Interface to a table of robot specific transformations.
    /// </summary>
    public interface ITransformations
    {
        /// <summary>
        /// Compute the transformation from an axes vector to a position and status.
        /// </summary>
        /// <param name="axes">Axis angles of the robot in deg.</param>
        /// <param name="baseFrame">Base frame.</param>
        /// <param name="tool">Tool.</param>
        /// <returns>Position of the tcp in the given base frame.</returns>
        /// <remarks>This representation does not take any overlaps into account.</remarks>
        IForwardResult TransformForward( double[] axes, IBaseFrame baseFrame, IFrame tool );

        /// <summary>
        /// Compute the transformation from a position and status to an axes vector.
        /// </summary>
        /// <param name="position">Absolute TCP location.</param>
        /// <param name="extAxes">extAxes (default = 0.0) </param>
        /// <param name="status">Status value</param>
        /// <param name="baseFrame">Base frame.</param>
        /// <param name="tool">Tool.</param>
        /// <returns>Axes in resulting axes value [deg] (including external axes)</returns>
        /// <remarks>This representation does not take any overlaps into account.</remarks>
        double[] TransformBackward( IFrame position, double[] extAxes, int status, IBaseFrame baseFrame, IFrame tool );
    }
}
