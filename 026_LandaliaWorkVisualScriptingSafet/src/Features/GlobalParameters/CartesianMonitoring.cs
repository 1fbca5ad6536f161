/*
 * Maps the Cartesian monitoring switch, stored in the view model as an unsigned number, to a bool
 * parameter. Reads use the parameter's bool view. Writes store 1 or 0, pass the requested bool to
 * AssertParameterSetting and save.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{

    public class CartesianMonitoring : SafetyParamBase<bool>
    {
        private readonly ISafetyConfigWorkVisualVM viewModel;

        public CartesianMonitoring(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;
            // Any nonzero default, such as 2, counts as enabled.
            Default = viewModel.CommonData.CartesianMonitoringEnabled.DefaultValue != 0;
        }

        protected override bool GetValue()
        {
            return viewModel.CommonData.CartesianMonitoringEnabled.CurrentBoolValue;
        }

        protected override void SetValue(bool newValue)
        {
            var param = viewModel.CommonData.CartesianMonitoringEnabled;
            param.Value = newValue ? (uint)1 : 0;
            AssertParameterSetting(newValue, param.Label);

            viewModel.Save();
        }
    }
}
