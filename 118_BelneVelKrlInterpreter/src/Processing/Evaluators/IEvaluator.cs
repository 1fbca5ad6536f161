/*
 * Turns parsed KRL expressions into reusable IEvaluateProcessor objects. The public IEvaluator has
 * overloads for each expression kind, each taking a KRL data type or a .NET type as the target.
 * The internal typed interfaces drop the type argument, and the geometric variant adds geometric
 * expressions and operands to the base set.
 */
namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    using BelneVel.Krl2.Contracts;
    using System;

    /// <summary>
    /// Each node kind has two overloads, so a caller with either a KRL type or a System.Type can
    /// ask for an evaluation.
    /// </summary>
    public interface IEvaluator
    {
        IEvaluateProcessor CreateEvaluation(IKrlExpression expression, IKrlDataType type);
        IEvaluateProcessor CreateEvaluation(IKrlExpression expression, Type type);
        IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression, IKrlDataType type);
        IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression, Type type);
        IEvaluateProcessor CreateEvaluation(IKrlAddition addition, IKrlDataType type);
        IEvaluateProcessor CreateEvaluation(IKrlAddition addition, Type type);
        IEvaluateProcessor CreateEvaluation(IKrlGeometricExpression expression, IKrlDataType type);
        IEvaluateProcessor CreateEvaluation(IKrlGeometricExpression expression, Type type);
        IEvaluateProcessor CreateEvaluation(IKrlGeometricOperand geometricOperand, IKrlDataType type);
        IEvaluateProcessor CreateEvaluation(IKrlGeometricOperand geometricOperand, Type type);
    }
    /// <summary>
    /// Internal and untyped: the target type is not passed to any of its methods.
    /// </summary>
    interface ITypedEvaluator
    {
        IEvaluateProcessor CreateEvaluation(IKrlExpression expression);
        IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression);
        IEvaluateProcessor CreateEvaluation(IKrlAddition addition);
    }
    /// <summary>
    /// Adds the two geometric node kinds, which ITypedEvaluator by itself cannot handle.
    /// </summary>
    interface ITypedGeometricEvaluator : ITypedEvaluator
    {
        IEvaluateProcessor CreateEvaluation(IKrlGeometricExpression expression);
        IEvaluateProcessor CreateEvaluation(IKrlGeometricOperand geometricOperand);
    }
}
