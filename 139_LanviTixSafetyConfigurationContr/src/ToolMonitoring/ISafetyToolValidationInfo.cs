/*
 * Validation results for a tool's TCP coordinates, each with a unit, and for the tool name as a
 * string result.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using LanviTix.SafetyConfiguration.Contracts.Validation;

  public interface ISafetyToolValidationInfo
  {
    IValidationResultWithUnit<double> TcpXValidation { get; }

    IValidationResultWithUnit<double> TcpYValidation { get; }

    IValidationResultWithUnit<double> TcpZValidation { get; }

    IValidationResult<string> ToolNameValidation { get; }
  }
}
