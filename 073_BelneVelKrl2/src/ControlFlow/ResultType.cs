/*
 * Outcome of an evaluation. EvaluationNotPossible is 0, the default value of the enum.
 */
namespace BelneVel.Krl2.ControlFlow
{
  public enum ResultType
  {
    EvaluationNotPossible,
    EvaluationSuccessful,
    InvalidExpression,
    DivisionByZero
  }
}
