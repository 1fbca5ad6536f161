/*
 * Builds velocity validation info from safety data models, validating each velocity field on its
 * own through ValidationResultFactory.
 */
using BelneVel.Interfaces.Safety;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal static class VelocityValidationExtensions
    {
        public static ICartesianVelocityValidationInfo Validate(this ICommonSafetyData velocityModel)
        {
            // The global Cartesian velocity, the TCP velocity and the TCP T1 velocity are each
            // validated independently.
            var velocityGlobalValidation = ValidationResultFactory.Create(velocityModel.CartesianVelocityGlobal);
            var velocityToolRelativeValidation = ValidationResultFactory.Create(velocityModel.CartesianVelocityTcp);
            var velocityToolT1Validation = ValidationResultFactory.Create(velocityModel.CartesianVelocityTcpT1);
            // The arguments are passed as global, tool-relative, then T1; their order matters.
            return new CartesianVelocityValidationInfo(velocityGlobalValidation, velocityToolRelativeValidation, velocityToolT1Validation);
        }

        public static IAxisVelocityValidationInfo Validate(this ISafetyAxisData velocityModel)
        {
            // The linear and rotational axis velocities are validated separately and passed in
            // that order.
            var velocityLinarValidation = ValidationResultFactory.Create(velocityModel.GlobalAxisVelocityLinear);
            var velocityRotationalValidation = ValidationResultFactory.Create(velocityModel.GlobalAxisVelocityRotational);
            return new AxisVelocityValidationInfo(velocityLinarValidation, velocityRotationalValidation);
        }
    }
}
