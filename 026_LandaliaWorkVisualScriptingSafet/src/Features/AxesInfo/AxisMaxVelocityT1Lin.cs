/*
 * Presents one axis's maximum linear T1 velocity as a read-only double, drawn from the parameter
 * value service. The constructor computes the id once from the axis number and uses it to read the
 * default. Each read converts the service's current value with Convert.ChangeType, and writes are
 * refused with a ScriptException.
 */
using System;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using BelneVel.SafetyConfig.SafeGridParameters;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public class AxisMaxVelocityT1Lin : SafetyParamBase<double>
    {
        private readonly string linId;
        private readonly IParameterValueService parameterValueService;

        public AxisMaxVelocityT1Lin(IParameterValueService parameterValueService, uint axisNumber)
        {
            this.parameterValueService = parameterValueService;
            SoftwareOptionsParameter83 IDs = new SoftwareOptionsParameter83();
            linId = IDs.GetMaxVelocityT1LinearId(axisNumber);
            Default = (double)Convert.ChangeType(parameterValueService.GetParameterInfo(linId).DefaultValue, typeof(double));
        }

        protected override double GetValue()
        {
            return (double)Convert.ChangeType(parameterValueService.GetParameter(linId).Value, typeof(double));
        }

        protected override void SetValue(double newValue)
        {
            throw new ScriptException($"Setting of {GetType()} value is not supported.");
        }
    }
}
