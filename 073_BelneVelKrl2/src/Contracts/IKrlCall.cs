/*
 * Call contract that serves both as a statement and as an expression term. It carries the
 * arguments, the function name and the identifier, and it can look up or match the called
 * function.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlCall : IKrlStatement, ICommentedItem, IKrlTerm
    {
        IKrlFunction GetCalledFunction();

        IKrlCallArguments Arguments { get; }

        bool IsInterPreterTokenCall { get; }

        string FunctionName { get; }

        IKrlIdentifier Id { get; }

        bool DoParameterMatch(IKrlFunction function, MatchPrecision precision);

        /// <summary>
        /// When the caller passes no precision, MatchPrecision.ExactMatch is used.
        /// </summary>
        IKrlFunction FindCandidate(MatchPrecision precision = MatchPrecision.ExactMatch);
    }
}
