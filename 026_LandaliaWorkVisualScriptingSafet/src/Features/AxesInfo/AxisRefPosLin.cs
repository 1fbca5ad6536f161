/*
 * Exposes one axis's linear reference position from the safe grid parameters as a read-only
 * double. The parameter id comes from the axis number, and the default is taken once at
 * construction. Each read fetches the current value again from the service.
 */
using System;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using BelneVel.SafetyConfig.SafeGridParameters;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public class AxisRefPosLin : AxisRefPosBase
    {
        private readonly string adjMonId;
        private readonly IParameterValueService parameterValueService;

        public AxisRefPosLin(IParameterValueService parameterValueService, uint axisNumber)
        {
            this.parameterValueService = parameterValueService;
            var adjMonBasic = new AdjustmentMonitoringParameter();
            adjMonId = adjMonBasic.GetAxisReferenceLinearId(axisNumber);
            // Convert.ChangeType throws if the stored default cannot be converted to double.
            Default = (double)Convert.ChangeType(parameterValueService.GetParameterInfo(adjMonId).DefaultValue, typeof(double));
        }

        protected override double GetValue()
        {
            return (double)Convert.ChangeType(parameterValueService.GetParameter(adjMonId).Value, typeof(double));
        }

        protected override void SetValue(double newValue)
        {
            // Writes are rejected with a ScriptException naming the runtime type.
            throw new ScriptException(string.Format("Setting of {0} value is not supported.", GetType()));
        }
    }
}
