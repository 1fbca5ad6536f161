/*
 * Wraps the view model's global linear axis velocity as a script parameter; reads and the default
 * come straight from the view model.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxisMonitoring
{
    public class GlobalMaxVelocityLin : SafetyParamBase<double>
    {
        private readonly ISafetyConfigWorkVisualVM paramValueProvider;

        public GlobalMaxVelocityLin(ISafetyConfigWorkVisualVM paramValueProvider)
        {
            this.paramValueProvider = paramValueProvider;
            Default = paramValueProvider.AxisData.GlobalAxisVelocityLinear.DefaultValue;
        }

        protected override double GetValue()
        {
            return paramValueProvider.AxisData.GlobalAxisVelocityLinear.Value;
        }

        protected override void SetValue(double newValue)
        {
            // The value is stored before AssertParameterSetting runs with the parameter's label,
            // and Save is reached only if that call returns.
            paramValueProvider.AxisData.GlobalAxisVelocityLinear.Value = newValue;
            AssertParameterSetting(newValue, paramValueProvider.AxisData.GlobalAxisVelocityLinear.Label);
            paramValueProvider.Save();
        }
    }
}
