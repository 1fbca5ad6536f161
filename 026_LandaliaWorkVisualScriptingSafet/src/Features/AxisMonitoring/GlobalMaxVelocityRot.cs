/*
 * Wraps the view model's global rotational axis velocity as a script parameter; reads and the
 * default come straight from the view model.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxisMonitoring
{
    public class GlobalMaxVelocityRot : SafetyParamBase<double>
    {
        private readonly ISafetyConfigWorkVisualVM paramValueProvider;

        public GlobalMaxVelocityRot(ISafetyConfigWorkVisualVM paramValueProvider) 
        {
            this.paramValueProvider = paramValueProvider;
            Default = paramValueProvider.AxisData.GlobalAxisVelocityRotational.DefaultValue;
        }

        protected override double GetValue()
        {
            return paramValueProvider.AxisData.GlobalAxisVelocityRotational.Value;
        }

        protected override void SetValue(double newValue)
        {
            // The value is stored before AssertParameterSetting runs with the parameter's label,
            // and Save is reached only if that call returns.
            paramValueProvider.AxisData.GlobalAxisVelocityRotational.Value = newValue;
            AssertParameterSetting(newValue, paramValueProvider.AxisData.GlobalAxisVelocityRotational.Label);
            paramValueProvider.Save();
        }
    }
}
