/*
 * Groups the seven global safety parameter wrappers. Each one is built once over the same view
 * model and exposed through a get-only property.
 */
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{
    public class GlobalParameters : IGlobalParameters
    {
        /// <summary>
        /// MasteringType and MasteringTestInput throw ScriptException when their default raw code
        /// is not recognized, and MasteringType also queries the firmware version. Any such
        /// exception stops the whole group from being created.
        /// </summary>
        public GlobalParameters(ISafetyConfigWorkVisualVM viewModel)
        {
            CartesianMaximumVelocity = new CartesianMaximumVelocity(viewModel);
            CartesianMonitoring = new CartesianMonitoring(viewModel);
            MasteringType = new MasteringType(viewModel);
            MasteringTestInput = new MasteringTestInput(viewModel);
            ReducedCartesianVelocity = new ReducedCartesianVelocity(viewModel);
            ReducedCartesianVelocityT1 = new ReducedCartesianVelocityT1(viewModel);
            SafeMonitoring = new SafeMonitoring(viewModel);
        }

        public CartesianMaximumVelocity CartesianMaximumVelocity { get; }
        public CartesianMonitoring CartesianMonitoring { get; }
        public MasteringTestInput MasteringTestInput { get; }
        public MasteringType MasteringType { get; }
        public ReducedCartesianVelocity ReducedCartesianVelocity { get; }
        public ReducedCartesianVelocityT1 ReducedCartesianVelocityT1 { get; }
        public SafeMonitoring SafeMonitoring { get; }
    }
}
