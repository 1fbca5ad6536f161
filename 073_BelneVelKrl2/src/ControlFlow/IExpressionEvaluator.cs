/*
 * Evaluates expression nodes to an EvaluationResult. There is one overload per level of the
 * expression tree, from a full expression down to a negation, so a caller can evaluate any
 * sub-node directly.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ControlFlow
{
  public interface IExpressionEvaluator
  {
    EvaluationResult Evaluate(IKrlExpression expression);

    EvaluationResult Evaluate(IKrlTerm term);

    EvaluationResult Evaluate(IKrlLogicalExpression logicalExpression);

    EvaluationResult Evaluate(IKrlMultiplication multiplication);

    EvaluationResult Evaluate(IKrlAddition addition);

    EvaluationResult Evaluate(IKrlUnary unary);

    EvaluationResult Evaluate(IKrlNegation negation);
  }
}
