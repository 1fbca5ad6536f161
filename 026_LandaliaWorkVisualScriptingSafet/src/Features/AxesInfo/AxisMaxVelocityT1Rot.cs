/*
 * Presents one axis's maximum rotary T1 velocity as a read-only double from the parameter value
 * service. The constructor builds its id from the axis number and reads the default with it. Reads
 * fetch and convert the current value each time, and any attempt to set it throws ScriptException.
 */
using System;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using BelneVel.SafetyConfig.SafeGridParameters;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public class AxisMaxVelocityT1Rot : SafetyParamBase<double>
    {
        private readonly IParameterValueService parameterValueService;
        private readonly string rotId;

        public AxisMaxVelocityT1Rot(IParameterValueService parameterValueService, uint axisNumber)
        {
            this.parameterValueService = parameterValueService;
            SoftwareOptionsParameter83 IDs = new SoftwareOptionsParameter83();
            rotId = IDs.GetMaxVelocityT1RotatoryId(axisNumber);
            Default = (double)Convert.ChangeType(parameterValueService.GetParameterInfo(rotId).DefaultValue, typeof(double));
        }

        protected override double GetValue()
        {
            return (double)Convert.ChangeType(parameterValueService.GetParameter(rotId).Value, typeof(double));
        }

        protected override void SetValue(double newValue)
        {
            throw new ScriptException($"Setting of {GetType()} value is not supported.");
        }
    }
}
