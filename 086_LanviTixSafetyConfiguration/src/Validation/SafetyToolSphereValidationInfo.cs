/*
 * Holds the center X, Y, Z and radius results for one tool sphere, storing them unchanged.
 */
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class SafetyToolSphereValidationInfo : ISafetyToolSphereValidationInfo
    {
        /// <summary>
        /// errorX, errorY, errorZ and errorRadius are stored as CenterXValidation,
        /// CenterYValidation, CenterZValidation and RadiusValidation. All share one type, so only
        /// the argument order ties each to its property.
        /// </summary>
        public SafetyToolSphereValidationInfo(IValidationResultWithUnit<double> errorX, IValidationResultWithUnit<double> errorY, IValidationResultWithUnit<double> errorZ, IValidationResultWithUnit<double> errorRadius)
        {
            CenterXValidation = errorX;
            CenterYValidation = errorY;
            CenterZValidation = errorZ;
            RadiusValidation  = errorRadius;
        }

        public IValidationResultWithUnit<double> CenterXValidation { get; }

        public IValidationResultWithUnit<double> CenterYValidation { get; }

        public IValidationResultWithUnit<double> CenterZValidation { get; }

        public IValidationResultWithUnit<double> RadiusValidation { get; }
    }
}
