// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Why the RRS controller reports a reached target.</summary>
    public enum TargetReachedEventType
    {
        CompletedMotionStepSendNextMotion,
        MotionCompletedToBlendingPointNoNewMotion,
        MotionFullyCompletedNoNewMotion,
        StoppingAtApproximationPointNoNewMotion,

        /// <summary>The target was reached.</summary>
        Reached,

        /// <summary>Blending towards the next target starts.</summary>
        BlendingStart
    }
}
