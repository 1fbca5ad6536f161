/*
 * Validation result hierarchy: a base level with validity and an error message, a typed level
 * adding validated and fallback values, and a top level adding a unit string.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Validation
{
  public interface IValidationResult
  {
    string ErrorMessage { get; }
    bool IsValid { get; }
  }

  /// <summary>
  /// The covariant out T lets a result for a derived type be used as a result for its base type.
  /// </summary>
  public interface IValidationResult<out T> : IValidationResult
  {
    T FallbackValue { get; }
    T ValidatedValue { get; }
  }

  public interface IValidationResultWithUnit<out T> : IValidationResult<T>
  {
    string Unit { get; }
  }
}
