/*
 * Validates reference positions. For a single axis, the usual factory result gets an extra check
 * that the reference adjustment position lies far enough from the adjustment position. For axis
 * data, the Cartesian X, Y and Z are validated without that check.
 */
using System;
using System.Globalization;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.SafetyConfiguration.Contracts.Validation;
using LanviTix.SafetyConfiguration.Properties;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Validation
{
    static internal class ReferencePositionValidationExtensions
    {
        public static IAxisReferencePositionValidationInfo ValidateReferencePosition(this ISafetyAxis axisModel)
        {
            // The factory result is built first so its unit and any existing error message can be
            // reused below.
            var currentValidatedValue = ValidationResultFactory.Create(axisModel.ReferenceAdjustmentPosition);

            // The raw string is parsed with the invariant culture, so "12.5" reads the same under
            // any UI culture. A non-numeric or null value makes double.Parse throw here, before
            // the distance check.
            double adjacencyRange = double.Parse(axisModel.ReferenceAdjustmentPosition.CurrentValue, CultureInfo.InvariantCulture);

            // abs = absolute value
            if (Math.Abs(adjacencyRange - axisModel.AdjustmentPosition) < axisModel.MinRefDistance)
            {
                // This branch runs when the distance is strictly below MinRefDistance. With
                // adjustment position 10, MinRefDistance 5 and value 12, |12 − 10| = 2 < 5, so the
                // result becomes invalid. The message is formatted with MinRefDistance and the
                // unit.
                var additionalError = string.Format(Resources.ReferencePositionDistanceError, axisModel.MinRefDistance, currentValidatedValue.Unit);
                // An existing error is kept, with the distance error appended after "; ".
                // Otherwise the distance error stands alone.
                var message = currentValidatedValue.ErrorMessage == null ? additionalError : currentValidatedValue.ErrorMessage + "; " + additionalError;
                // The rebuilt result holds the parsed number and is always invalid, whatever the
                // factory decided.
                return new AxisReferencePositionValidationInfo(new ValidationResultWithUnit<double>(adjacencyRange, isValid: false, message, unit: currentValidatedValue.Unit));
            }

            // A distance at or above the minimum leaves the factory result unchanged, whether it
            // was valid or not.
            return new AxisReferencePositionValidationInfo(currentValidatedValue);
        }

        public static ICartesianReferencePositionValidationInfo ValidateReferencePosition(this ISafetyAxisData axisDataModel)
        {
            // The Cartesian coordinates get no distance check, only the factory result for each.
            var xCoordinateValidation = ValidationResultFactory.Create(axisDataModel.CartesianReferencePositionX);
            var yCoordinateValidation = ValidationResultFactory.Create(axisDataModel.CartesianReferencePositionY);
            var zCoordinateValidation = ValidationResultFactory.Create(axisDataModel.CartesianReferencePositionZ);

            return new CartesianReferencePositionValidationInfo(xCoordinateValidation, yCoordinateValidation, zCoordinateValidation);
        }
    }
}
