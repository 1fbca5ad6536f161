using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces.PathSampler
{
    /// <summary>
    /// Sampling algorithm behind a path sampler, chosen per path and controller. The sampler
    /// forwards its calls here, so the same logical, distance and time rules apply. Refresh after
    /// the path or a motion node changes, or results stay stale.
    /// </summary>
    public interface IPathSamplingStrategy
    {
        /// <summary>
        /// Path this strategy samples. Call Refresh after replacing it.
        /// </summary>
        IPath Path { get; set; }

        /// <summary>
        /// Gets the length of the sampled path.
        /// </summary>
        double Length { get; }

        /// <summary>
        /// Gets the total time.
        /// </summary>
        double TotalTime { get; }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets the sampling data for a specific logical position of a path.
        /// </summary>
        /// <param name="logicalPosition">The logical position.</param>
        ISamplingResult GetSamplingAtLogicalPosition(double logicalPosition);

        /// <summary>
        /// Gets the logical position at the given distance.
        /// </summary>
        /// <param name="distance">The distance.</param>
        double GetLogicalPositionAtDistance(double distance);

        /// <summary>
        /// Gets the logical position at the given time.
        /// </summary>
        /// <param name="time">The time.</param>
        double GetLogicalPositionAtTime(double time);

        /// <summary>
        /// Gets the sampling at a specific time
        /// </summary>
        /// <param name="time">The time.</param>
        ISamplingResult GetSamplingAtTime(double time);

        /// <summary>
        /// Gets the sampling at a specific distance.
        /// </summary>
        /// <param name="distance">The distance.</param>
        ISamplingResult GetSamplingAtDistance(double distance);

        /// <summary>
        /// Get the positions of all axes which describe the position of the axes which are needed to hit target of a specific motion node at the defined time.
        /// </summary>
        System.Array GetIntermediatePoints(double samplingRate, int maxPointsCount);

        /// <summary>
        /// Gets the logical position of the motion node inside the path. That is the logical position in which the motion node will be reached.
        /// </summary>
        /// <param name="motionNode">The motion node.</param>
        double GetMotionNodeLogicalPosition(IMotionNode motionNode);

        /// <summary>
        /// Gets the distance out of mm from start of path to the logical position of the path
        /// </summary>
        /// <param name="logicalPosition">The logical position.</param>
        double GetDistanceAtLogicalPosition(double logicalPosition);

        /// <summary>
        /// Gets the distance out of mm from the start of the path to the distance of the motion node in the path.
        /// </summary>
        /// <param name="motionNode">The motion node.</param>
        double GetDistanceOfMotionNode(IMotionNode motionNode);

        /// <summary>
        /// Gets the total time.
        /// </summary>
        /// <param name="logicalPosition">The logical position.</param>
        double GetTimeAtLogicalPosition(double logicalPosition);
    }
}
