/*
 * Script-facing contract giving access to the global linear and rotational maximum axis
 * velocities.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxisMonitoring
{
    public interface IAxisMonitoring
    {
        GlobalMaxVelocityLin GlobalMaxVelocityLin { get; }

        GlobalMaxVelocityRot GlobalMaxVelocityRot { get; }
    }
}
