/*
 * Immutable holder of four per-axis monitoring validation results. It performs no checks and only
 * exposes what the caller passed in.
 */
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class AxisMonitoringValidationInfo : IAxisMonitoringValidationInfo
    {
        /// <summary>
        /// Three parameters share the type IValidationResultWithUnit&lt;double&gt;, so the compiler
        /// cannot catch a positional mix-up. Brake time is the only one typed on uint.
        /// </summary>
        public AxisMonitoringValidationInfo(IValidationResultWithUnit<uint> brakeTimeValidation, IValidationResultWithUnit<double> reducedVelocityValidation, IValidationResultWithUnit<double> reducedVelocityT1Validation, IValidationResultWithUnit<double> toleranceValidation)
        {
            BrakeTimeValidation = brakeTimeValidation;
            ReducedVelocityValidation = reducedVelocityValidation;
            ReducedVelocityT1Validation = reducedVelocityT1Validation;
            ToleranceValidation = toleranceValidation;
        }

        /// <summary>
        /// Each property is set once in the constructor; being getter-only keeps the snapshot
        /// fixed.
        /// </summary>
        public IValidationResultWithUnit<uint> BrakeTimeValidation { get; }

        public IValidationResultWithUnit<double> ReducedVelocityValidation { get; }

        public IValidationResultWithUnit<double> ReducedVelocityT1Validation { get; }

        public IValidationResultWithUnit<double> ToleranceValidation { get; }
    }
}
