namespace BelneVel.RoboTeam.ModelUpdate
{
    /// <summary>
    /// Supported frame-types.
    /// </summary>
    internal enum FrameType
    {
        /// <summary>
        /// No Kinematic type.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Supports tool-frame.
        /// </summary>
        Tool = 0x01,

        /// <summary>
        /// Supports base-frames.
        /// </summary>
        Base = 0x02
    }
}
