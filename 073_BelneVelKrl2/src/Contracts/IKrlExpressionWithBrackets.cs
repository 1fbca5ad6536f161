/*
 * Expression that additionally exposes its left and right bracket nodes.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlExpressionWithBrackets : IKrlExpression, IKrlTerm
    {
        IKrlBracket LeftBracket { get; }

        IKrlBracket RightBracket { get; }
    }
}
