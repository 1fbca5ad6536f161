/*
 * Builds the monitoring validation snapshot for one axis. Each of four axis parameters goes
 * through ValidationResultFactory.Create, and the results are bundled into an
 * AxisMonitoringValidationInfo.
 */
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal static class AxisMonitoringValidationExtensions
    {
        public static IAxisMonitoringValidationInfo ValidateAxisMonitoring(this ISafetyAxis axisModel)
        {
            // Each result is computed on its own. The constructor below expects brake time,
            // reduced velocity, reduced velocity T1, then tolerance, and the last three share one
            // type, so a swap would still compile.
            var brakeTimeValidation = ValidationResultFactory.Create(axisModel.BrakeTime);
            var reducedVelocityValidation = ValidationResultFactory.Create(axisModel.ReducedVelocity);
            var reducedVelocityT1Validation = ValidationResultFactory.Create(axisModel.ReducedVelocityT1);
            var toleranceValidation = ValidationResultFactory.Create(axisModel.Tolerance);

            return new AxisMonitoringValidationInfo(brakeTimeValidation, reducedVelocityValidation, reducedVelocityT1Validation, toleranceValidation);
        }
    }
}
