/*
 * Presents the safe operation switch, a numeric flag in the view model, as a bool parameter. Reads
 * use CurrentBoolValue. Writes store 1 for true and 0 for false, pass the requested bool and the
 * label to AssertParameterSetting, and save.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{

    public class SafeMonitoring : SafetyParamBase<bool>
    {
        private readonly ISafetyConfigWorkVisualVM viewModel;

        public SafeMonitoring(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;
            // Any nonzero default counts as enabled.
            Default = viewModel.CommonData.SafeOperationEnabled.DefaultValue != 0;
        }

        protected override bool GetValue()
        {
            return viewModel.CommonData.SafeOperationEnabled.CurrentBoolValue;
        }

        protected override void SetValue(bool newValue)
        {
            var param = viewModel.CommonData.SafeOperationEnabled;
            param.Value = newValue ? (uint)1 : 0;
            AssertParameterSetting(newValue, param.Label);

            viewModel.Save();
        }
    }
}
