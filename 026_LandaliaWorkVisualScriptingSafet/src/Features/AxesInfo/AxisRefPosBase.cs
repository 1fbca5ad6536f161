/*
 * Base for the read-only reference position parameters, adding a regulated default that is
 * compared exactly with the current value.
 */
using BelneVel.SafetyConfig.ParameterService.ParameterValue;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public abstract class AxisRefPosBase : SafetyParamBase<double>
    {
        public bool IsRegulatedDefault
        {
            get { return Value.Equals(RegDefault); }
        }

        public double RegDefault { get; private set; }

        /// <summary>
        /// RegDefault stays 0 until this copies the given parameter's value once; later changes
        /// there are not followed.
        /// </summary>
        internal void SetRegValue(SafetyParamBase<double> refPos24Th)
        {
            RegDefault = refPos24Th.Value;
        }
    }
}
