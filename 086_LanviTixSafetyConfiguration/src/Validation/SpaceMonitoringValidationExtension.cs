/*
 * Validates a monitored space and its parts. Each method reads a group of model parameters, passes
 * each through ValidationResultFactory.Create, and wraps the results in the matching info type. A
 * single axis range gives lower and upper bounds, and a space gives its name and maximum velocity.
 * Separate methods give the Cartesian origin and size, and none of the three space methods uses
 * another's output.
 */
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Validation
{
    static internal class SpaceMonitoringValidationExtension
    {
        public static ISpaceRangeValidationInfo Validate(this ISafetySingleAxisRange axisRange)
        {
            // Each bound is validated on its own; the lower and upper bounds are not compared with
            // each other here.
            var lowerBound = ValidationResultFactory.Create(axisRange.LowerBound);
            var upperBound = ValidationResultFactory.Create(axisRange.UpperBound);

            return new SpaceRangeValidationInfo(lowerBound, upperBound);
        }

        public static ISpaceValidationInfo Validate(this ISafetyMonitoringSpace space)
        {
            // The name is created and passed before the maximum velocity, the order
            // SpaceValidationInfo's constructor takes.
            var nameValidation = ValidationResultFactory.Create(space.NameValue);
            var maximumVelocityValidation = ValidationResultFactory.Create(space.MaximumVelocity);

            return new SpaceValidationInfo(nameValidation, maximumVelocityValidation);
        }

        public static ISpaceCartesianOriginValidationInfo ValidateCartesianOrigin(this ISafetyMonitoringSpace space)
        {
            // A, B and C come before X, Y and Z, matching the CartesianSpaceOriginValidationInfo
            // constructor.
            var originAValidation = ValidationResultFactory.Create(space.OriginA);
            var originBValidation = ValidationResultFactory.Create(space.OriginB);
            var originCValidation = ValidationResultFactory.Create(space.OriginC);
            var originXValidation = ValidationResultFactory.Create(space.OriginX);
            var originYValidation = ValidationResultFactory.Create(space.OriginY);
            var originZValidation = ValidationResultFactory.Create(space.OriginZ);

            return new CartesianSpaceOriginValidationInfo(originAValidation, originBValidation, originCValidation, originXValidation, originYValidation, originZValidation);
        }

        public static ISpaceCartesianSizeValidationInfo ValidateCartesianSize(this ISafetyMonitoringSpace space)
        {
            // Min precedes max for each axis, matching the CartesianSpaceSizeValidationInfo
            // constructor. Since all results share a type, a swap would still compile.
            var xMinValidation = ValidationResultFactory.Create(space.XMin);
            var xMaxValidation = ValidationResultFactory.Create(space.XMax);
            var yMinValidation = ValidationResultFactory.Create(space.YMin);
            var yMaxValidation = ValidationResultFactory.Create(space.YMax);
            var zMinValidation = ValidationResultFactory.Create(space.ZMin);
            var zMaxValidation = ValidationResultFactory.Create(space.ZMax);

            return new CartesianSpaceSizeValidationInfo(xMinValidation, xMaxValidation, yMinValidation, yMaxValidation, zMinValidation, zMaxValidation);
        }
    }
}
