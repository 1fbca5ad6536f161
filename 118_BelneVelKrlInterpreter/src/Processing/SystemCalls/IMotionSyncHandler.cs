namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Coordinates motion synchronization between cooperating robots, identified by a cooperation
    /// index.
    /// </summary>
    public interface IMotionSyncHandler
    {
        /// <summary>
        /// Gets the motion synchronize metadata for current motion data index of specified robot.
        /// </summary>
        /// <param name="cooperationIndex">Index of the cooperation device.</param>
        /// <returns>
        /// A dictionary of the metadata for the motion synchronization or null if no metadata
        /// for the motion synchronization are available.
        /// </returns>
        System.Collections.Generic.IDictionary<string, object> GetMotionSyncMetadata(int cooperationIndex);

        /// <summary>
        /// Waits for the synchronization of the specified cooperation with the
        /// motion synchronization metadata.
        /// </summary>
        /// <param name="invocationContext">The interpreter invocation context.</param>
        /// <param name="motionSync">The motion sync instance representing the return values <c>bCoopSyncFail</c>, <c>CoopSyncPointState</c> and <c>iCoopSyncPointID</c>.</param>
        /// <exception cref="System.Runtime.InteropServices.ExternalException">Synchronization of robot motions failed.</exception>
        void WaitForMotionSync(IInvocationContext invocationContext, BelneVel.KrlInterpreter.MotionExecution.IMotionSync motionSync);
    }
}
