/*
 * Exposes one axis's brake time as a read-only uint parameter, read through the parameter value
 * service. The constructor derives the parameter id from the axis number and reads the default
 * once. Every GetValue call asks the service for the current value again with that id, and setting
 * always throws.
 */
using System;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using BelneVel.SafetyConfig.SafeGridParameters;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public class AxisBrakeTime : SafetyParamBase<uint>
    {
        private readonly string breakTimeId;
        private readonly IParameterValueService parameterValueService;

        public AxisBrakeTime(IParameterValueService parameterValueService, uint axisNumber)
        {
            this.parameterValueService = parameterValueService;
            SoftwareOptionsParameter83 IDs = new SoftwareOptionsParameter83();
            breakTimeId = IDs.GetSpaceAxisBrakeTimeParamId(axisNumber);
            Default = (uint)Convert.ChangeType(parameterValueService.GetParameterInfo(breakTimeId).DefaultValue, typeof(uint));
        }

        protected override uint GetValue()
        {
            // Convert.ChangeType throws OverflowException if the stored number is outside the uint
            // range, for example -1.
            return (uint)Convert.ChangeType(parameterValueService.GetParameter(breakTimeId).Value, typeof(uint));
        }

        protected override void SetValue(uint newValue)
        {
            // Interpolating GetType() prints the full type name, namespace included.
            throw new ScriptException($"Setting of {GetType()} value is not supported.");
        }
    }
}
