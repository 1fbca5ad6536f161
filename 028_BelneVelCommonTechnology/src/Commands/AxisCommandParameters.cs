/*
 * Holds the parameter name keys for motion commands; each value equals its own identifier through
 * nameof, so renaming a constant changes the key string as well.
 */
namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// Names of the parameters of the motion commands.
    /// </summary>
    public static class AxisCommandParameters
    {
        public const string CollisionDetectionSetName = nameof(CollisionDetectionSetName);
        /// <summary>
        /// The key is the identifier exactly as spelled here, "CollisonDetection".
        /// </summary>
        public const string CollisonDetection = nameof(CollisonDetection);
        public const string FrameDataName = nameof(FrameDataName);
        public const string HelpPointName = nameof(HelpPointName);
        public const string IsBlendingEnabled = nameof(IsBlendingEnabled);
        public const string MovementDataName = nameof(MovementDataName);
        public const string PointName = nameof(PointName);
        public const string Velocity = nameof(Velocity);
    }
}
