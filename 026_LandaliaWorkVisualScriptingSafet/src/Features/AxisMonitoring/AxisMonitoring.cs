/*
 * Groups the global maximum linear and rotational axis velocities for scripts. Both wrap the same
 * view model and are created once in the constructor.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxisMonitoring
{
    public class AxisMonitoring : IAxisMonitoring
    {
        public AxisMonitoring(ISafetyConfigWorkVisualVM viewModel)
        {
            GlobalMaxVelocityRot = new GlobalMaxVelocityRot(viewModel);
            GlobalMaxVelocityLin = new GlobalMaxVelocityLin(viewModel);
        }

        public GlobalMaxVelocityRot GlobalMaxVelocityRot { get; }

        public GlobalMaxVelocityLin GlobalMaxVelocityLin { get; }
    }
}
