/*
 * Handles CartesianVelocityTcpT1, the T1 counterpart of the reduced TCP velocity, as a read-write
 * double. The default is read once in the constructor. Each read converts the current value to
 * double. Each write sets Value, calls AssertParameterSetting with the label and then saves the
 * view model.
 */
using System;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{
    public class ReducedCartesianVelocityT1 : SafetyParamBase<double>
    {
        private readonly ISafetyConfigWorkVisualVM viewModel;

        public ReducedCartesianVelocityT1(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;

            Default = viewModel.CommonData.CartesianVelocityTcpT1.DefaultValue;
        }

        protected override double GetValue()
        {
            return Convert.ToDouble(viewModel.CommonData.CartesianVelocityTcpT1.CurrentValue);
        }

        protected override void SetValue(double newValue)
        {
            var param = viewModel.CommonData.CartesianVelocityTcpT1;
            param.Value = newValue;
            AssertParameterSetting(newValue, param.Label);

            viewModel.Save();
        }
    }
}
