/*
 * Wraps the global Cartesian maximum velocity in the view model's common data as a read-write
 * double parameter. Reads convert the current value to double. Writes assign the value, hand it
 * with the parameter label to AssertParameterSetting, and then save the view model.
 */
using System;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{
    public class CartesianMaximumVelocity : SafetyParamBase<double>
    {
        private readonly ISafetyConfigWorkVisualVM viewModel;

        public CartesianMaximumVelocity(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;

            Default = viewModel.CommonData.CartesianVelocityGlobal.DefaultValue;

        }

        protected override double GetValue()
        {
            return Convert.ToDouble(viewModel.CommonData.CartesianVelocityGlobal.CurrentValue);
        }

        protected override void SetValue(double newValue)
        {
            var param = viewModel.CommonData.CartesianVelocityGlobal;
            param.Value = newValue;
            AssertParameterSetting(newValue, param.Label);

            // Save runs after AssertParameterSetting returns, so if the assertion throws, the save
            // is skipped.
            viewModel.Save();
        }
    }
}
