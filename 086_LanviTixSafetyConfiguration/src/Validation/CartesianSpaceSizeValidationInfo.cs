/*
 * Holds the min and max bound results for X, Y and Z of a monitored Cartesian space, created by
 * SpaceMonitoringValidationExtension.ValidateCartesianSize.
 */
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class CartesianSpaceSizeValidationInfo : ISpaceCartesianSizeValidationInfo
    {
        /// <summary>
        /// Arguments come in min-then-max pairs per axis, while the properties below are declared
        /// max first. The assignments go by name, so the property order does not matter, but the
        /// argument order does.
        /// </summary>
        public CartesianSpaceSizeValidationInfo(IValidationResultWithUnit<double> xMinValidation, IValidationResultWithUnit<double> xMaxValidation, IValidationResultWithUnit<double> yMinValidation, IValidationResultWithUnit<double> yMaxValidation, IValidationResultWithUnit<double> zMinValidation, IValidationResultWithUnit<double> zMaxValidation)
        {
            XMinValidation = xMinValidation;
            XMaxValidation = xMaxValidation;
            YMinValidation = yMinValidation;
            YMaxValidation = yMaxValidation;
            ZMinValidation = zMinValidation;
            ZMaxValidation = zMaxValidation;
        }

        /// <summary>
        /// Each bound result comes from its own factory call, so this type holds no link between a
        /// min and its max.
        /// </summary>
        public IValidationResultWithUnit<double> XMaxValidation { get; }

        public IValidationResultWithUnit<double> XMinValidation { get; }

        public IValidationResultWithUnit<double> YMaxValidation { get; }

        public IValidationResultWithUnit<double> YMinValidation { get; }

        public IValidationResultWithUnit<double> ZMaxValidation { get; }

        public IValidationResultWithUnit<double> ZMinValidation { get; }
    }
}
