/*
 * Holds the six origin results of a monitored Cartesian space: A, B and C alongside X, Y and Z.
 * SpaceMonitoringValidationExtension.ValidateCartesianOrigin creates it.
 */
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class CartesianSpaceOriginValidationInfo : ISpaceCartesianOriginValidationInfo
    {
        /// <summary>
        /// Parameters arrive in the order A, B, C, X, Y, Z, all of one type. Reordering either this
        /// signature or the call in ValidateCartesianOrigin without the other would silently attach
        /// results to the wrong property.
        /// </summary>
        public CartesianSpaceOriginValidationInfo(IValidationResultWithUnit<double> originAValidation, IValidationResultWithUnit<double> originBValidation, IValidationResultWithUnit<double> originCValidation, IValidationResultWithUnit<double> originXValidation, IValidationResultWithUnit<double> originYValidation, IValidationResultWithUnit<double> originZValidation)
        {
            OriginAValidation = originAValidation;
            OriginBValidation = originBValidation;
            OriginCValidation = originCValidation;
            OriginXValidation = originXValidation;
            OriginYValidation = originYValidation;
            OriginZValidation = originZValidation;
        }

        /// <summary>
        /// Each property returns its constructor argument unchanged; no validation happens in this
        /// type.
        /// </summary>
        public IValidationResultWithUnit<double> OriginAValidation { get; }

        public IValidationResultWithUnit<double> OriginBValidation { get; }

        public IValidationResultWithUnit<double> OriginCValidation { get; }

        public IValidationResultWithUnit<double> OriginXValidation { get; }

        public IValidationResultWithUnit<double> OriginYValidation { get; }

        public IValidationResultWithUnit<double> OriginZValidation { get; }
    }
}
