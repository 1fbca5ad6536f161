/*
 * Validation results, each with a unit, for a sphere's three center coordinates and its radius;
 * the sphere name has no entry here.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface ISafetyToolSphereValidationInfo
  {
    IValidationResultWithUnit<double> CenterXValidation { get; }

    IValidationResultWithUnit<double> CenterYValidation { get; }

    IValidationResultWithUnit<double> CenterZValidation { get; }

    IValidationResultWithUnit<double> RadiusValidation { get; }
  }
}
