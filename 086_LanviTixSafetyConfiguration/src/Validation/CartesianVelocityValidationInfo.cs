/*
 * Bundles the Cartesian maximum, reduced and reduced T1 velocity results. It stores what it is
 * given and computes nothing.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class CartesianVelocityValidationInfo : ICartesianVelocityValidationInfo
    {
        /// <summary>
        /// All three parameters share one type, so callers must pass maximum, reduced, then reduced
        /// T1. A swap would compile and report the wrong limit as failing.
        /// </summary>
        public CartesianVelocityValidationInfo(IValidationResultWithUnit<double> cartesianMaxVelocityValidation, IValidationResultWithUnit<double> cartesianReducedVelocityValidation, IValidationResultWithUnit<double> cartesianReducedVelocityT1Validation)
        {
            CartesianMaxVelocityValidation = cartesianMaxVelocityValidation;
            CartesianReducedVelocityValidation = cartesianReducedVelocityValidation;
            CartesianReducedVelocityT1Validation = cartesianReducedVelocityT1Validation;
        }

        public IValidationResultWithUnit<double> CartesianMaxVelocityValidation { get; }

        public IValidationResultWithUnit<double> CartesianReducedVelocityValidation { get; }
        
        public IValidationResultWithUnit<double> CartesianReducedVelocityT1Validation { get; }
    }
}
