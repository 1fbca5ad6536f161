/*
 * Enumerates six monitor results: five named after failures, and the last, Evaluated.
 */
namespace BelneVel.KrlController.Memory
{
    internal enum MonitorState
    {
        ExpressionParseError,
        ExpressionContainsCalls,
        VariableNotExists,
        VariableUnitialized,
        UnhandledEvaluateError,
        Evaluated
    }
}
