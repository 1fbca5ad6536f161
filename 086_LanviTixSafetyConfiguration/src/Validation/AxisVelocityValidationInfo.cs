/*
 * Pairs the maximum velocity validation results for linear and rotational axes and stores them as
 * given.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;

namespace LanviTix.SafetyConfiguration.Validation
{
    class AxisVelocityValidationInfo : IAxisVelocityValidationInfo
    {
        /// <summary>
        /// Both parameters have the same type, so callers must keep the order linear, then
        /// rotational. Nothing here checks which is which.
        /// </summary>
        public AxisVelocityValidationInfo(IValidationResultWithUnit<double> linearAxisMaxVelocityValidation, IValidationResultWithUnit<double> rotationalAxisMaxVelocityValidation)
        {
            LinearAxisMaxVelocityValidation = linearAxisMaxVelocityValidation;
            RotationalAxisMaxVelocityValidation = rotationalAxisMaxVelocityValidation;
        }

        public IValidationResultWithUnit<double> LinearAxisMaxVelocityValidation { get; }

        public IValidationResultWithUnit<double> RotationalAxisMaxVelocityValidation { get; }
    }
}
