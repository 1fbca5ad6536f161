using System;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{
    /// <summary>
    /// Reduced Cartesian TCP velocity, the counterpart of the T1 variant, exposed as a double.
    /// </summary>
    public class ReducedCartesianVelocity : SafetyParamBase<double>
    {
        private readonly ISafetyConfigWorkVisualVM viewModel;

        public ReducedCartesianVelocity(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;

            Default = viewModel.CommonData.CartesianVelocityTcp.DefaultValue;
        }

        protected override double GetValue()
        {
            return Convert.ToDouble(viewModel.CommonData.CartesianVelocityTcp.CurrentValue);
        }

        protected override void SetValue(double newValue)
        {
            var param = viewModel.CommonData.CartesianVelocityTcp;
            // The value is assigned, verified, and only then saved. If the check throws, the save
            // is skipped.
            param.Value = newValue;
            AssertParameterSetting(newValue, param.Label);

            viewModel.Save();
        }
    }
}
