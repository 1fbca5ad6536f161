/*
 * Immutable bundle of the X, Y and Z results for the Cartesian reference position, built by
 * ReferencePositionValidationExtensions.ValidateReferencePosition from an axis data model.
 */
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class CartesianReferencePositionValidationInfo : ICartesianReferencePositionValidationInfo
    {
        /// <summary>
        /// All three arguments share one type, so only the order x, y, z ties each result to its
        /// coordinate.
        /// </summary>
        public CartesianReferencePositionValidationInfo(IValidationResultWithUnit<double> xCoordinateValidation, IValidationResultWithUnit<double> yCoordinateValidation, IValidationResultWithUnit<double> zCoordinateValidation)
        {
            XCoordinateValidation = xCoordinateValidation;
            YCoordinateValidation = yCoordinateValidation;
            ZCoordinateValidation = zCoordinateValidation;
        }

        public IValidationResultWithUnit<double> XCoordinateValidation { get; }

        public IValidationResultWithUnit<double> YCoordinateValidation { get; }

        public IValidationResultWithUnit<double> ZCoordinateValidation { get; }
    }
}
