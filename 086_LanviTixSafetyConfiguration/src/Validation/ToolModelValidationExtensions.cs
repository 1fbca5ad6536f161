/*
 * Turns tool sphere and safety tool models into validation info objects by validating each field
 * on its own through ValidationResultFactory.
 */
using BelneVel.Interfaces.Safety;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal static class ToolModelValidationExtensions
    {
        /// <summary>
        /// The sphere's center coordinates and radius are validated independently, so one invalid
        /// field does not affect the results for the others.
        /// </summary>
        public static ISafetyToolSphereValidationInfo Validate(this IDynamicSafetyToolSphere sphereModel)
        {
            var centerXValidation = ValidationResultFactory.Create(sphereModel.CenterX);
            var centerYValidation = ValidationResultFactory.Create(sphereModel.CenterY);
            var centerZValidation = ValidationResultFactory.Create(sphereModel.CenterZ);
            var radiusValidation = ValidationResultFactory.Create(sphereModel.Radius);
            // The arguments are passed as center X, Y, Z, then radius; their order matters.
            return new SafetyToolSphereValidationInfo(centerXValidation, centerYValidation, centerZValidation, radiusValidation);
        }

        public static ISafetyToolValidationInfo Validate(this ISafetyTool toolModel)
        {
            var toolXValidation = ValidationResultFactory.Create(toolModel.TcpX);
            var toolYValidation = ValidationResultFactory.Create(toolModel.TcpY);
            var toolZValidation = ValidationResultFactory.Create(toolModel.TcpZ);
            // The tool name goes first, then the TCP X, Y and Z results.
            return new SafetyToolValidationInfo(ValidationResultFactory.Create(toolModel.NameValue), toolXValidation, toolYValidation, toolZValidation);
        }
    }
}
